// Stand-in for the standard image effects' BloomAndFlares (plain, for running the scripts without Unity): the settings only, nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomAndFlares : MonoBehaviour
    {
        public float bloomIntensity;
        public float lensflareIntensity;
    }
}
