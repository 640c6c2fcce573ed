// Stand-in for the Corgi Engine kit's IPlayerRespawnListener (plain, for running the scripts without Unity).
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Told when the player respawns at a checkpoint it is assigned to.
	/// </summary>
	public interface IPlayerRespawnListener
	{
		void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player);
	}
}
