// Stand-in for the Corgi Engine kit's PathDefinition (plain, for running the scripts without Unity).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A path through its points, walked to the last one and back again, for ever.
	/// </summary>
	public class PathDefinition : MonoBehaviour
	{
		public Transform[] Points = new Transform[0];

		/// <summary>
		/// Yields the points in order, then back in reverse, over and over; nothing when there are none.
		/// </summary>
		public IEnumerator<Transform> GetPathEnumerator()
		{
			if (Points == null || Points.Length < 1)
			{
				yield break;
			}

			int direction = 1;
			int index = 0;
			while (true)
			{
				yield return Points[index];

				if (Points.Length == 1)
				{
					continue;
				}
				if (index <= 0)
				{
					direction = 1;
				}
				else if (index >= Points.Length - 1)
				{
					direction = -1;
				}
				index += direction;
			}
		}
	}
}
