/*
 * Animates a list of background sprites so each one drifts and fades independently. Start caches
 * each entry's SpriteRenderer, gives it a random starting alpha, and launches two endless
 * coroutines per entry. One fades the alpha toward random targets inside [alphaMin, alphaMax]. The
 * other slides the object toward random nearby points kept inside a box around the world origin.
 * Both advance once per physics step at a fixed speed, so a larger change takes proportionally
 * longer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AbstractBackground : MonoBehaviour {

    /// <summary>
    /// Background object settings class.
    /// </summary>
    [System.Serializable]
    public class AbstractBackgroundObject
    {
        /// <summary>
        /// Must carry a SpriteRenderer, since Start reads it without a null check and both
        /// coroutines use the cached renderer or this object's transform.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Alpha units per second; a fade from 0.3 to 0.9 at 0.33 lasts about 0.6 / 0.33 ≈ 1.8 s.
        /// </summary>
        public float alphaChangeSpeed = 0.33f;
        public float positionChangeSpeed = 0.33f;

        [Range(0f,1f)]
        public float alphaMin = 0.3f;
        [Range(0f,1f)]
        public float alphaMax = 1.0f;

        /// <summary>
        /// Half-size of the allowed box on each axis, compared directly with the world position, so
        /// (1,1) keeps x and y between -1 and 1 around the world origin.
        /// </summary>
        public Vector2 positionMaxDistance = new Vector2(1,1);

        [HideInInspector]
        public SpriteRenderer renderer;
        [HideInInspector]
        public float alpha;
        [HideInInspector]
        public Vector2 position;

    }

    /// <summary>
    /// object list
    /// </summary>
    public List<AbstractBackgroundObject> objects;

	#region Standard Unity functions
    
	// Use this for initialization
	void Start () {
        
	    foreach(AbstractBackgroundObject obj in objects)
        {
            // Cached before the coroutines start because ChangeAlpha reads obj.renderer on its
            // first pass.
            obj.renderer = obj.obj.GetComponent<SpriteRenderer>();
            Color color = obj.renderer.color;
            color.a = Random.Range(obj.alphaMin, obj.alphaMax);
            obj.renderer.color = color;

            // start coroutine.
            StartCoroutine(ChangeAlpha(obj));
            StartCoroutine(ChangePosition(obj));
        }
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
	}
    
    #endregion

    #region Privates

    /// <summary>
    /// Changes the alpha.
    /// </summary>
    /// <returns>The alpha.</returns>
    /// <param name="obj">Object.</param>
    IEnumerator ChangeAlpha(AbstractBackgroundObject obj)
    {
        while (true)
        {
            // Get Target alpha.
            float alpha = Random.Range(obj.alphaMin, obj.alphaMax);
            Color color = obj.renderer.color;
            float alpha0 = color.a;

            // Calc time to lerp.
            float time = Mathf.Abs(alpha - alpha0) / obj.alphaChangeSpeed;
            float elapsedTime = 0;
            while (elapsedTime < time)
            {
                // alpha0 stays fixed for the whole pass, so the fade is linear from the starting
                // alpha to the target.
                color.a = Mathf.Lerp(alpha0, alpha, (elapsedTime / time));
                obj.renderer.color = color;
                elapsedTime += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            // Waits a step between passes, so a pass with nothing to change (equal limits) never spins.
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Changes the position.
    /// </summary>
    /// <returns>The position.</returns>
    /// <param name="obj">Object.</param>
    IEnumerator ChangePosition(AbstractBackgroundObject obj)
    {
        while (true)
        {
            Vector2 position = obj.obj.transform.position;
            // Random step of up to one unit in any direction from the current position.
            position += Random.insideUnitCircle * 1f;

            // Prevent closed up from outside range.
            if (position.x < -obj.positionMaxDistance.x)
            {
                position.x = -obj.positionMaxDistance.x;
            }

            // Example with limits (1,1): from (0.8, 0.2), a step of (0.6, -0.1) gives (1.4, 0.1),
            // which the x checks clamp to (1, 0.1).
            if (position.x > obj.positionMaxDistance.x)
            {
                position.x = obj.positionMaxDistance.x;
            }

            if (position.y < -obj.positionMaxDistance.y)
            {
                position.y = -obj.positionMaxDistance.y;
            }

            if (position.y > obj.positionMaxDistance.y)
            {
                position.y = obj.positionMaxDistance.y;
            }
            
            Vector2 transformPosition = obj.obj.transform.position;
            // The start point is taken once, so each step interpolates between fixed ends instead
            // of chasing the moving transform; a 0.5 unit move at 0.33 units per second takes
            // about 1.5 s.
            Vector2 position0 = transformPosition;

            // Calc time to lerp.
            float time = Vector2.Distance(position0, position) / obj.positionChangeSpeed;

            float elapsedTime = 0;
            while (elapsedTime < time)
            {
                transformPosition = Vector2.Lerp(position0, position, (elapsedTime / time));
                // Only x and y are driven; the current z is kept, so the sprite's depth is
                // unchanged.
                obj.obj.transform.position = new Vector3(transformPosition.x, transformPosition.y, obj.obj.transform.position.z);
                elapsedTime += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    #endregion
}
