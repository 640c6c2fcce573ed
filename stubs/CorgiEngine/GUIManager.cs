// Stand-in for the Corgi Engine kit's GUIManager (plain, for running the scripts without Unity).
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The kit's HUD: the level name text and the full-screen fader. Instance is null in a scene
	/// without one.
	/// </summary>
	public class GUIManager : Singleton<GUIManager>
	{
		/// the full-screen cover that fades in and out
		public GameObject Fader;
		/// where the level name is written
		public TextMesh LevelText;

		public virtual void SetLevelName(string name)
		{
			if (LevelText != null)
			{
				LevelText.text = name;
			}
		}

		/// <summary>
		/// Fades the cover in (true) or out (false) over the duration.
		/// </summary>
		public virtual void FaderOn(bool state, float duration)
		{
			if (Fader == null)
			{
				return;
			}
			Fader.SetActive(true);
			iTween.FadeTo(Fader, state ? 1f : 0f, duration);
		}
	}
}
