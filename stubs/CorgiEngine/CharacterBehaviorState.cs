// Stand-in for the Corgi Engine kit's CharacterBehaviorState (plain, for running the scripts without Unity).
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// What the character is doing right now, and the input it was last given.
	/// </summary>
	public class CharacterBehaviorState
	{
		public bool Jumping;
		public bool DoubleJumping;
		public int NumberOfJumpsLeft;
		public bool Running;
		public bool Dashing;
		public bool Firing;
		public bool IsDead;
		public bool InDialogueZone;
		public DialogueZone CurrentDialogueZone;

		/// the last horizontal input, from -1 (left) to 1 (right)
		public float HorizontalMove;
		/// the last vertical input, from -1 (down) to 1 (up)
		public float VerticalMove;
	}
}
