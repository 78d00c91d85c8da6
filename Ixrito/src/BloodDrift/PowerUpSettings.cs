/*
 * Asset holding one power-up type's duration and interval, loaded by PowerUpManager and matched by
 * Type.
 */
using UnityEngine;

namespace BloodDrift
{
    public class PowerUpSettings : ScriptableObject
    {
        public PowerUpPickUp.PICKUP Type;
        public float ActiveTime = 8.0f;
        public float FireInterval = 7.0f;
    }
}
