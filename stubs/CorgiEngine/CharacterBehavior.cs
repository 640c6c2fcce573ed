// Stand-in for the Corgi Engine kit's CharacterBehavior (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A platformer character: health, death and respawn, and the movement calls, which record the
	/// input in BehaviorState (no physics moves the body). It turns to face the way it is told to go.
	/// </summary>
	public class CharacterBehavior : MonoBehaviour
	{
		/// the values set in the inspector
		public CharacterBehaviorParameters DefaultBehaviorParameters = new CharacterBehaviorParameters();

		/// the values in effect (no zone overrides them here, so they are the defaults)
		public CharacterBehaviorParameters BehaviorParameters
		{
			get { return DefaultBehaviorParameters; }
		}

		public CharacterBehaviorState BehaviorState { get; protected set; } = new CharacterBehaviorState();

		public int Health { get; protected set; }

		protected CorgiController _controller;
		protected bool _isFacingRight = true;

		protected virtual void Awake()
		{
			_controller = GetComponent<CorgiController>();
			if (_controller == null)
			{
				// A character always moves through a controller.
				_controller = gameObject.AddComponent<CorgiController>();
			}
			_isFacingRight = transform.localScale.x >= 0f;
			Health = BehaviorParameters.MaxHealth;
			BehaviorState.NumberOfJumpsLeft = BehaviorParameters.NumberOfJumps;
		}

		protected virtual void Update()
		{
			if (BehaviorState.IsDead)
			{
				return;
			}

			// A dash lasts until the character's next frame.
			BehaviorState.Dashing = false;

			// Standing on the ground between jumps gives the jumps back.
			if (_controller.State.IsGrounded && !BehaviorState.Jumping)
			{
				BehaviorState.NumberOfJumpsLeft = BehaviorParameters.NumberOfJumps;
			}

			// Turn toward the direction of the input.
			if (BehaviorState.HorizontalMove > 0.1f && !_isFacingRight)
			{
				Flip();
			}
			else if (BehaviorState.HorizontalMove < -0.1f && _isFacingRight)
			{
				Flip();
			}
		}

		/// <summary>
		/// Turns the character around by mirroring its x scale.
		/// </summary>
		public virtual void Flip()
		{
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
			_isFacingRight = !_isFacingRight;
		}

		protected bool CanTakeInput()
		{
			// A dead or disabled character takes no input.
			return enabled && !BehaviorState.IsDead;
		}

		public virtual void SetHorizontalMove(float value)
		{
			if (!CanTakeInput() && value != 0f)
			{
				return;
			}
			BehaviorState.HorizontalMove = value;
		}

		public virtual void SetVerticalMove(float value)
		{
			if (!CanTakeInput() && value != 0f)
			{
				return;
			}
			BehaviorState.VerticalMove = value;
		}

		public virtual void RunStart()
		{
			if (!CanTakeInput())
			{
				return;
			}
			BehaviorState.Running = true;
		}

		public virtual void RunStop()
		{
			BehaviorState.Running = false;
		}

		/// <summary>
		/// Uses one of the jumps left; a jump made while already jumping is the double jump.
		/// </summary>
		public virtual void JumpStart()
		{
			if (!CanTakeInput() || BehaviorState.NumberOfJumpsLeft <= 0)
			{
				return;
			}
			if (BehaviorState.Jumping)
			{
				BehaviorState.DoubleJumping = true;
			}
			BehaviorState.Jumping = true;
			BehaviorState.NumberOfJumpsLeft--;
		}

		/// <summary>
		/// Releasing the button ends the jump.
		/// </summary>
		public virtual void JumpStop()
		{
			BehaviorState.Jumping = false;
			BehaviorState.DoubleJumping = false;
		}

		public virtual void Dash()
		{
			if (!CanTakeInput())
			{
				return;
			}
			BehaviorState.Dashing = true;
		}

		/// <summary>
		/// Takes the damage; at no health left the level manager kills the player.
		/// </summary>
		public virtual void TakeDamage(int damage, GameObject instigator)
		{
			if (BehaviorState.IsDead)
			{
				return;
			}

			Health -= damage;
			if (Health <= 0)
			{
				Health = 0;
				if (LevelManager.Instance != null)
				{
					LevelManager.Instance.KillPlayer();
				}
				else
				{
					Kill();
				}
			}
		}

		/// <summary>
		/// The character dies where it is and stops.
		/// </summary>
		public virtual void Kill()
		{
			Health = 0;
			BehaviorState.HorizontalMove = 0f;
			BehaviorState.VerticalMove = 0f;
			BehaviorState.Running = false;
			BehaviorState.Jumping = false;
			BehaviorState.DoubleJumping = false;
			BehaviorState.Dashing = false;
			BehaviorState.Firing = false;
			BehaviorState.IsDead = true;
		}

		/// <summary>
		/// Brings the character back to life at the spawn point, facing right, with full health.
		/// </summary>
		public virtual void RespawnAt(Transform spawnPoint)
		{
			transform.position = spawnPoint.position;
			if (!_isFacingRight)
			{
				Flip();
			}
			Health = BehaviorParameters.MaxHealth;
			BehaviorState.IsDead = false;
			BehaviorState.Jumping = false;
			BehaviorState.DoubleJumping = false;
			BehaviorState.Dashing = false;
			BehaviorState.NumberOfJumpsLeft = BehaviorParameters.NumberOfJumps;
		}
	}
}
