using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Stage sensor.
/// </summary>
public class SceneMapStageSensor : MonoBehaviour
{
    
    #region Standard_Unity_Functions
    
    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    /// <summary>
    /// Raises the trigger enter2 d event.
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Only objects with a CharacterBehavior and the Player tag count.
        CharacterBehavior characterBehavior = collider.GetComponent<CharacterBehavior>();
        
        if (characterBehavior == null)
        {
            return;
        }
        
        if (collider.tag != "Player")
            return;
        
        // Reaches CharacterIn on this object and its parents; nothing happens if no receiver
        // exists.
        SendMessageUpwards("CharacterIn", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Raises the trigger exit2 d event.
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerExit2D(Collider2D collider)
    {
        CharacterBehavior characterBehavior = collider.GetComponent<CharacterBehavior>();
        
        if (characterBehavior == null)
        {
            return;
        }
        
        if (collider.tag != "Player")
            return;
        
        // Leaving the sensor calls CharacterOut on the stage above, hiding its title and panel.
        SendMessageUpwards("CharacterOut", SendMessageOptions.DontRequireReceiver);
    }
    
    #endregion //Standard_Unity_Functions
}
