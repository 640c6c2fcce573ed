// Stand-in for the Corgi Engine kit's DialogueZone (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// An area where the player can talk: entering it tells the player's state, and each
	/// StartDialogue shows its next line (logged), starting over after the last.
	/// </summary>
	public class DialogueZone : MonoBehaviour
	{
		public string[] Dialogue = new string[0];

		protected int _currentIndex = -1;

		public virtual void StartDialogue()
		{
			if (Dialogue == null || Dialogue.Length == 0)
			{
				return;
			}
			_currentIndex = (_currentIndex + 1) % Dialogue.Length;
			Debug.Log(Dialogue[_currentIndex]);
		}

		protected virtual void OnTriggerEnter2D(Collider2D collider)
		{
			CharacterBehavior character = collider.GetComponent<CharacterBehavior>();
			if (character == null)
			{
				return;
			}
			character.BehaviorState.InDialogueZone = true;
			character.BehaviorState.CurrentDialogueZone = this;
		}

		protected virtual void OnTriggerExit2D(Collider2D collider)
		{
			CharacterBehavior character = collider.GetComponent<CharacterBehavior>();
			if (character == null)
			{
				return;
			}
			character.BehaviorState.InDialogueZone = false;
			character.BehaviorState.CurrentDialogueZone = null;
			_currentIndex = -1;
		}
	}
}
