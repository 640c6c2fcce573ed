// Stand-in for the Corgi Engine kit's PlayerBounds (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Keeps the player inside the bounds box: held back at the left, right and top edges, killed
	/// below the bottom edge. The box is the level manager's BoxCollider2D unless set otherwise.
	/// </summary>
	public class PlayerBounds : MonoBehaviour
	{
		protected BoxCollider2D _bounds;
		protected CharacterBehavior _player;

		public virtual void Start()
		{
			_player = GetComponent<CharacterBehavior>();
			if (LevelManager.Instance != null)
			{
				_bounds = LevelManager.Instance.GetComponent<BoxCollider2D>();
			}
		}

		public virtual void Update()
		{
			if (_bounds == null || _player == null || _player.BehaviorState.IsDead)
			{
				return;
			}

			Bounds box = _bounds.bounds;
			// An empty box holds nothing.
			if (box.size.x <= 0f || box.size.y <= 0f)
			{
				return;
			}

			Vector3 position = _player.transform.position;
			if (position.y < box.min.y)
			{
				if (LevelManager.Instance != null)
				{
					LevelManager.Instance.KillPlayer();
				}
				return;
			}

			Vector3 held = new Vector3(Mathf.Clamp(position.x, box.min.x, box.max.x), Mathf.Min(position.y, box.max.y), position.z);
			if (held != position)
			{
				_player.transform.position = held;
			}
		}
	}
}
