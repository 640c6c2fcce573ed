// Stand-in for the Corgi Engine kit's LevelLimits (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The edges of the playable area, in world units, that the camera keeps its view inside.
	/// </summary>
	public class LevelLimits : MonoBehaviour
	{
		public float LeftLimit;
		public float RightLimit;
		public float BottomLimit;
		public float TopLimit;
	}
}
