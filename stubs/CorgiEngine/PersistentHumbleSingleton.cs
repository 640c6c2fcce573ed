// Stand-in for the Corgi Engine kit's PersistentHumbleSingleton (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A singleton that survives scene loads and gives way: the newest one awakened takes over and
	/// the older one is destroyed. Instance is found or made as for PersistentSingleton.
	/// </summary>
	public class PersistentHumbleSingleton<T> : PersistentSingleton<T> where T : Component
	{
		protected override void Awake()
		{
			if (_instance != null && _instance != this)
			{
				Destroy(_instance.gameObject);
			}
			_instance = this as T;
			DontDestroyOnLoad(transform.gameObject);
		}
	}
}
