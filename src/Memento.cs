using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// A memento pickup. When the player enters it, it hides and RIPLevelManager starts the memento's
/// countdown. One whose memento is already unlocked stays hidden; one taken but not unlocked
/// (the player died during the countdown) shows again when the player respawns.
/// </summary>
public class Memento : MonoBehaviour, IPlayerRespawnListener
{
    public MementoData memento;

    void Start()
    {
        if (memento == null)
        {
            Debug.LogError("memento is NULL");
        }
        else if (memento.isUnlocked)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Only objects that carry a TimmyCharacter and are tagged "Player" pick it up.
        TimmyCharacter timmy = collider.GetComponent<TimmyCharacter>();
        if (timmy == null)
            return;
        if (collider.tag != "Player")
            return;
        if (timmy.isKilled)
            return;
        if (memento == null || memento.isUnlocked)
            return;

        gameObject.SetActive(false);
        RIPLevelManager.InstanceRIP.MementoObtained(this);
    }

    /// <summary>
    /// On player respawn: shows the pickup again unless its memento got unlocked.
    /// </summary>
    public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        if (memento != null && !memento.isUnlocked)
        {
            gameObject.SetActive(true);
        }
    }
}
