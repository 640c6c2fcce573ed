// Stand-in for the Corgi Engine kit's PersistentHumbleSingleton (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A singleton that survives scene loads and gives way: the newest one awakened takes over and
	/// the older one is destroyed. Instance finds one in the scene, or makes one, when none is set.
	/// </summary>
	public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
	{
		protected static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						GameObject obj = new GameObject(typeof(T).Name);
						_instance = obj.AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected virtual void Awake()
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
