// Stand-in for the Corgi Engine kit's PersistentSingleton (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// A singleton that survives scene loads. Instance is the first one awakened, or the one found in
	/// the scene, or a new one made on its own object when none exists. A later one destroys itself.
	/// </summary>
	public class PersistentSingleton<T> : MonoBehaviour where T : Component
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
			if (_instance == null)
			{
				_instance = this as T;
			}

			if (_instance == this)
			{
				DontDestroyOnLoad(transform.gameObject);
			}
			else
			{
				// Another one is already kept: this newcomer goes.
				Destroy(gameObject);
			}
		}
	}
}
