/*
 * Extends the engine's game manager so that pausing opens one of three screens (pause, player
 * data, level select), each gated by its own flag. Pause works as a toggle: a request while
 * already paused unpauses and hides every screen. AddPoints and SetPoints are empty, so points
 * never change through this manager. Time scale is written straight to Unity, and resuming always
 * restores 1 rather than a remembered value.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class RIPGameManager : GameManager
{
    public enum PauseType
    {
        Pause,
        Data,
        SelectLevel
    };

    public static new RIPGameManager InstanceRIP
    {
        get
        {
            return (RIPGameManager)GameManager.Instance;
        }
    }

    public bool canSelectLevel;

    public bool canBePaused = true;
    public bool canViewData = true;

    public override void Reset()
    {
        base.Reset();
    }

    public override void AddPoints (int pointsToAdd)
    {
    }

    public override void SetPoints (int points)
    {
    }

    public override void SetTimeScale(float newTimeScale)
    {
        // The saved scale is pinned at 1 instead of recording the old one, so a slowed scale such
        // as the 0.5 used on death is never what gets restored.
        _savedTimeScale = 1f;
        Time.timeScale = newTimeScale;
    }

    public override void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }

    public override void Pause()
    {
        Pause(PauseType.Pause);
    }

    public void Pause(PauseType type = PauseType.Pause)
    {
        // A disabled type makes the whole call do nothing, even when already paused, so a blocked
        // request cannot close a screen that is open.
        if ((type == PauseType.Pause && !canBePaused) || (type == PauseType.Data && !canViewData) || (type == PauseType.SelectLevel && !canSelectLevel))
        {
            return;
        }

        // The first allowed call freezes time and shows the matching screen; the next allowed call
        // of any type lands in the else branch and unpauses.
        if (GameManager.Instance.Paused == false)
        {
            GameManager.Instance.SetTimeScale(0f);
            GameManager.Instance.Paused = true;

            if (type == PauseType.Pause)
            {
                RIPGUIManager.Instance.screenPause.Show();
            }
            else if (type == PauseType.Data)
            {
                RIPGUIManager.Instance.screenData.Show();
            }
            else if (type == PauseType.SelectLevel)
            {
                RIPGUIManager.Instance.screenSelectLevel.Show();
            }
        }
        else
        {
            UnPause();
        }
    }

    public override void UnPause()
    {
        // All three screens are hidden because UnPause is not told which one Pause opened.
        GameManager.Instance.ResetTimeScale();
        GameManager.Instance.Paused = false;
        RIPGUIManager.Instance.screenPause.Hide();
        RIPGUIManager.Instance.screenData.Hide();
        RIPGUIManager.Instance.screenSelectLevel.Hide();
    }

    public override void FreezeCharacter()
    {
        base.FreezeCharacter();
    }
}
