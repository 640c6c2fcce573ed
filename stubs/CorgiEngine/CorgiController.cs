// Stand-in for the Corgi Engine kit's CorgiController (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The character's controller. No physics here: it only carries the contact state, which the host
	/// may set (State.IsGrounded).
	/// </summary>
	public class CorgiController : MonoBehaviour
	{
		public CorgiControllerState State { get; protected set; } = new CorgiControllerState();
	}
}
