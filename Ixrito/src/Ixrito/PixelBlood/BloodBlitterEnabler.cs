/*
 * Copies the inspector gradient into the static BloodColor at Start, and BloodBlitter samples it
 * for splat colors on Android.
 */
using UnityEngine;

namespace Ixrito.PixelBlood
{
    public class BloodBlitterEnabler : MonoBehaviour
    {
        [SerializeField]
        Gradient _bloodColor;

        public static Gradient BloodColor;

        BloodBlitterManager[] _managers;

        void Start()
        {
            BloodColor = _bloodColor;
        }
    }
}
