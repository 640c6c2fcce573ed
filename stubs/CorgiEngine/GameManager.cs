// Stand-in for the Corgi Engine kit's GameManager (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The game's persistent state: the current player (handed over by the level manager), points,
	/// pause, whether the player may move, and the time scale.
	/// </summary>
	public class GameManager : PersistentSingleton<GameManager>
	{
		/// the player of the current level, set by LevelManager when the level wakes up
		public CharacterBehavior Player { get; set; }
		/// true while the game is paused
		public bool Paused { get; set; }
		/// false while the player's input must not move the character
		public bool CanMove { get; set; } = true;
		/// the points gathered so far
		public int Points { get; protected set; }

		/// the time scale to go back to when ResetTimeScale is called
		protected float _savedTimeScale = 1f;

		/// <summary>
		/// Back to a fresh game: no points, normal speed, not paused, free to move.
		/// </summary>
		public virtual void Reset()
		{
			Points = 0;
			_savedTimeScale = 1f;
			Time.timeScale = 1f;
			Paused = false;
			CanMove = true;
		}

		public virtual void AddPoints(int pointsToAdd)
		{
			Points += pointsToAdd;
		}

		public virtual void SetPoints(int points)
		{
			Points = points;
		}

		/// <summary>
		/// Remembers the current time scale, then sets the new one.
		/// </summary>
		public virtual void SetTimeScale(float newTimeScale)
		{
			_savedTimeScale = Time.timeScale;
			Time.timeScale = newTimeScale;
		}

		/// <summary>
		/// Goes back to the time scale remembered by SetTimeScale.
		/// </summary>
		public virtual void ResetTimeScale()
		{
			Time.timeScale = _savedTimeScale;
		}

		/// <summary>
		/// Toggles the pause: stops time when running, restores it when paused.
		/// </summary>
		public virtual void Pause()
		{
			if (!Paused)
			{
				SetTimeScale(0f);
				Paused = true;
			}
			else
			{
				UnPause();
			}
		}

		public virtual void UnPause()
		{
			ResetTimeScale();
			Paused = false;
		}

		/// <summary>
		/// Stops the player where it stands and ignores its input until CanMove is set again.
		/// </summary>
		public virtual void FreezeCharacter()
		{
			CanMove = false;
			if (Player != null)
			{
				Player.SetHorizontalMove(0f);
				Player.SetVerticalMove(0f);
			}
		}
	}
}
