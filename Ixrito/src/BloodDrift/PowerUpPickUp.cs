/*
 * Picks which power-up type the pickup offers and reports that type when something enters its
 * trigger. Random numbers come from a table of 64 values, filled once in Start unless one is
 * already serialized, and read in a ring. SetPickup weights each type by its spawn chance but
 * leaves out the type picked last time, by shrinking the draw range by that type's share.
 */
using UnityEngine;
using System;

namespace BloodDrift
{
    public class PowerUpPickUp : MonoBehaviour
    {
        public enum PICKUP
        {
            GUN,
            EGG,
            BLADES,
            MINES,

            TOTAL,
        };

        public Action<PICKUP> OnPickup;

        [SerializeField]
        private GameObject _model;

        [SerializeField]
        private OnTrigger _collider;

        // CACHE VARIABLES
        private PICKUP _type;

        // DISTRIBUTION
        private float[] _spawnChance = new float[] { 0.25f, 0.25f, 0.25f, 0.25f, };
        /// <summary>
        /// Marks the type picked last time; after SetPickup finds a match, only the newly picked
        /// entry stays true.
        /// </summary>
        [SerializeField]
        private bool[] _exclude = new bool[(int)PICKUP.TOTAL];

        // RANDOM VALUES
        private int     _totalRandomValues = 64;

        [SerializeField]
        private float[] _random;
        private int _randomIndex;

        // Use this for initialization
        void Start()
        {
            _collider.OnEnter += TriggerHandler;

            InitRandom();
        }

        private void InitRandom()
        {
            if (_random == null || _random.Length == 0)
            {
                _random = new float[_totalRandomValues];
                int i;

                for (i = 0; i < _totalRandomValues; i++)
                {
                    _random[i] = UnityEngine.Random.value;
                }
                _randomIndex = 0;
            }
        }

        /// <summary>
        /// Steps through the table and wraps back to the start after _totalRandomValues reads.
        /// </summary>
        private float GetRandom()
        {
            float ret = _random[_randomIndex];

            _randomIndex++;
            if (_randomIndex >= _totalRandomValues)
            {
                _randomIndex = 0;
            }

            return ret;
        }

        /// <summary>
        /// Sum of the spawn chances of excluded types, used to shrink the range of the draw.
        /// </summary>
        private float Excluded()
        {
            int i;
            int length;

            float total = 0.0f;
            for (length = _exclude.Length, i = 0; i < length; i++)
            {
                if (_exclude[i])
                {
                    total += _spawnChance[i];
                }
            }

            return total;
        }

        [ContextMenu("SET PICKUP")]
        public void SetPickup()
        {
            float min = 0.0f;
            float max = 0.0f;
            int i;
            int length;
            PICKUP p = PICKUP.GUN;
            float random;
            float cumul = 1.0f;
            float excluded;
            bool found = false;

            length = _spawnChance.Length;

            // GET THE TOTAL OF EXCLUDED CHANCES
            min = 0.0f;
            excluded = Excluded();
            cumul = 1.0f - excluded;
            if (cumul <= 0)
            {
                cumul = 1.0f;
            }
            // Example with equal chances and MINES excluded: cumul is 0.75, so a table value of
            // 0.5 gives 0.375, which misses GUN's 0 to 0.25 and lands in EGG's 0.25 to 0.5.
            random = GetRandom() * cumul;

            for (i = 0; i < length && !found; i++)
            {
                if (_exclude[i] == false)
                {
                    max = min + _spawnChance[i];
                    if (random >= min && random <= max)
                    {
                        p = (PICKUP)i;
                        _exclude[i] = true;
                        found = true;
                    }

                    min = max;
                }
                else
                {
                    // Excluded entries are skipped without widening min and are cleared as the
                    // loop passes; entries after the match are cleared below, and if no range
                    // matches, p stays GUN.
                    _exclude[i] = false;
                }
            }

            for (; i < length; i++)
            {
                _exclude[i] = false;
            }

            SetPickup(p);
        }

        public void SetPickup(PICKUP pickup)
        {
            _model.SetActive(true);
            _type = pickup;
        }

        /// <summary>
        /// Reports the type set by the latest SetPickup; with no subscriber the hit is ignored.
        /// </summary>
        private void TriggerHandler(Collider collider)
        {
            if (OnPickup != null)
            {
                OnPickup(_type);
            }
        }
    } // class PowerUpPickUp
}
