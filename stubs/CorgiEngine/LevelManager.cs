// Stand-in for the Corgi Engine kit's LevelManager (plain, for running the scripts without Unity).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Runs a level: finds the scene's player and hands it to the GameManager, keeps the checkpoints
	/// (left to right), spawns the player at the current one, kills and respawns it, and loads other
	/// levels.
	/// </summary>
	public class LevelManager : Singleton<LevelManager>
	{
		/// seconds of the fade at the start of the level
		public float IntroFadeDuration = 1f;

		protected CharacterBehavior _player;
		protected List<CheckPoint> _checkpoints;
		protected int _currentCheckPointIndex;
		protected DateTime _started;
		protected int _savedPoints;
		protected CameraController _cameraController;

		/// <summary>
		/// Registers this level manager, finds the player (the object tagged Player, else the first
		/// character in the scene) for the GameManager, and lists the checkpoints by x.
		/// </summary>
		public virtual void Awake()
		{
			_instance = this;

			GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
			if (playerObject != null)
			{
				_player = playerObject.GetComponent<CharacterBehavior>();
			}
			if (_player == null)
			{
				_player = FindObjectOfType<CharacterBehavior>();
			}
			PersistentSingleton<GameManager>.Instance.Player = _player;

			_checkpoints = FindObjectsOfType<CheckPoint>().OrderBy(checkpoint => checkpoint.transform.position.x).ToList();
		}

		/// <summary>
		/// Assigns every respawn listener to every checkpoint and spawns the player at the first one.
		/// </summary>
		public virtual void Start()
		{
			_savedPoints = PersistentSingleton<GameManager>.Instance.Points;
			_currentCheckPointIndex = _checkpoints.Count > 0 ? 0 : -1;
			_started = DateTime.UtcNow;
			_cameraController = FindObjectOfType<CameraController>();

			IEnumerable<IPlayerRespawnListener> listeners = FindObjectsOfType<MonoBehaviour>().OfType<IPlayerRespawnListener>();
			foreach (IPlayerRespawnListener listener in listeners)
			{
				foreach (CheckPoint checkpoint in _checkpoints)
				{
					checkpoint.AssignObjectToCheckPoint(listener);
				}
			}

			if (_currentCheckPointIndex != -1 && _player != null)
			{
				_checkpoints[_currentCheckPointIndex].SpawnPlayer(_player);
			}
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Kills the player and respawns it at the current checkpoint.
		/// </summary>
		public virtual void KillPlayer()
		{
			_player.Kill();

			if (_currentCheckPointIndex != -1)
			{
				_checkpoints[_currentCheckPointIndex].SpawnPlayer(_player);
			}
			PersistentSingleton<GameManager>.Instance.SetPoints(_savedPoints);
			_started = DateTime.UtcNow;
		}

		/// <summary>
		/// Loads the scene so named.
		/// </summary>
		public virtual void GotoLevel(string levelName)
		{
			SceneManager.LoadScene(levelName);
		}
	}
}
