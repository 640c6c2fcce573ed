// Stand-in for the Corgi Engine kit's CheckPoint (plain, for running the scripts without Unity).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A respawn point. Objects assigned to it are told each time the player respawns here.
	/// </summary>
	public class CheckPoint : MonoBehaviour
	{
		protected List<IPlayerRespawnListener> _listeners = new List<IPlayerRespawnListener>();

		public virtual void AssignObjectToCheckPoint(IPlayerRespawnListener listener)
		{
			_listeners.Add(listener);
		}

		/// <summary>
		/// Brings the player back here, then tells every assigned listener, in the order assigned.
		/// </summary>
		public virtual void SpawnPlayer(CharacterBehavior player)
		{
			player.RespawnAt(transform);

			foreach (IPlayerRespawnListener listener in _listeners.ToArray())
			{
				listener.onPlayerRespawnInThisCheckpoint(this, player);
			}
		}
	}
}
