// Stand-in for the Corgi Engine kit's CorgiControllerState (plain, for running the scripts without Unity).
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The controller's contact state. With no physics the character stands on the ground unless the
	/// host says otherwise.
	/// </summary>
	public class CorgiControllerState
	{
		public bool IsGrounded = true;
	}
}
