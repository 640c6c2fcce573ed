// Stand-in for the Corgi Engine kit's CharacterMelee (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The melee ability: an attack lasts until the ability's next frame.
	/// </summary>
	public class CharacterMelee : MonoBehaviour
	{
		public bool IsAttacking { get; protected set; }

		public virtual void Melee()
		{
			IsAttacking = true;
		}

		protected virtual void Update()
		{
			IsAttacking = false;
		}
	}
}
