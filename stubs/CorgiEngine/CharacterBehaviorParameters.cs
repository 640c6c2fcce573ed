// Stand-in for the Corgi Engine kit's CharacterBehaviorParameters (plain, for running the scripts without Unity).
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The character's tunable values.
	/// </summary>
	[System.Serializable]
	public class CharacterBehaviorParameters
	{
		/// jumps allowed before landing again (2 allows a double jump)
		public int NumberOfJumps = 1;
		/// walking speed in units per second
		public float MovementSpeed = 8f;
		/// health on spawn and respawn
		public int MaxHealth = 1;
	}
}
