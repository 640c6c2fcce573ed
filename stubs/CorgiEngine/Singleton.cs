// Stand-in for the Corgi Engine kit's Singleton (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// A scene singleton: Instance is the registered component, or the first active one found in the
	/// scene, or null when the scene has none. It does not survive a scene load.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Component
	{
		protected static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}
	}
}
