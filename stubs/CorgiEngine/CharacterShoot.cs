// Stand-in for the Corgi Engine kit's CharacterShoot (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The shooting ability: records the aim and marks the character as firing while the button is
	/// held (a single shot until the button is released).
	/// </summary>
	public class CharacterShoot : MonoBehaviour
	{
		protected float _horizontalMove;
		protected float _verticalMove;

		public virtual void SetHorizontalMove(float value)
		{
			_horizontalMove = value;
		}

		public virtual void SetVerticalMove(float value)
		{
			_verticalMove = value;
		}

		public virtual void ShootOnce()
		{
			SetFiring(true);
		}

		public virtual void ShootStart()
		{
			SetFiring(true);
		}

		public virtual void ShootStop()
		{
			SetFiring(false);
		}

		protected void SetFiring(bool firing)
		{
			CharacterBehavior character = GetComponent<CharacterBehavior>();
			if (character != null && (!firing || !character.BehaviorState.IsDead))
			{
				character.BehaviorState.Firing = firing;
			}
		}
	}
}
