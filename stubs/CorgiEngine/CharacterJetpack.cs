// Stand-in for the Corgi Engine kit's CharacterJetpack (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The jetpack ability: on from JetpackStart to JetpackStop.
	/// </summary>
	public class CharacterJetpack : MonoBehaviour
	{
		public bool IsFlying { get; protected set; }

		public virtual void JetpackStart()
		{
			IsFlying = true;
		}

		public virtual void JetpackStop()
		{
			IsFlying = false;
		}
	}
}
