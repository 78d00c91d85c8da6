/*
 * Base for power-ups that hold a duration and an interval, both replaced at once from a
 * PowerUpSettings asset through Set.
 */
using UnityEngine;

namespace BloodDrift
{
    public class PowerUp : MonoBehaviour
    {
        public float ActiveTime     = 5.0f;
        public float FireInterval   = 1.0f;

        public void Set(PowerUpSettings settings)
        {
            ActiveTime = settings.ActiveTime;
            FireInterval = settings.FireInterval;
        }
    }
}
