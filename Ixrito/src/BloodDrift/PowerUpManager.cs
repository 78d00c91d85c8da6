/*
 * Schedules, places and collects the single power-up pickup on the track. The first Update
 * subscribes to the pickup and loads every PowerUpSettings asset from the Resources folder
 * "PowerUp", then waits in STOPPED until Reset starts a random 3 to 10 second countdown. When it
 * expires the pickup rolls its type, moves to a random spawn point and is shown along with a
 * minimap icon. The trigger callback only sets a flag, which the next Update turns into an
 * OnPickup event before hiding the pickup and scheduling the next one. Stop hides everything and
 * halts the cycle.
 */
using UnityEngine;

namespace BloodDrift
{
    public class PowerUpManager : MonoBehaviour
    {
        [SerializeField]
        private TrackManager    _trackManager;

        [SerializeField]
        private PowerUpPickUp   _pickUp;

        [SerializeField]
        private MiniMap         _miniMap;

        /// <summary>
        /// Filled on the first Update, so GetSettings returns null before then.
        /// </summary>
        private PowerUpSettings[] _settings;

        public System.Action<PowerUpPickUp.PICKUP> OnPickup;

        private STATE _state;

        private float _minTimeForNextPowerUp = 3.0f;
        private float _maxTimeForNextPowerUp = 10.0f;
        private float _timeForNextPowerUp;
        /// <summary>
        /// Reused across spawns; GetRandomPoint writes only x and z, so y keeps its starting value
        /// of zero.
        /// </summary>
        private Vector3 _pos = Vector3.zero;
        private bool _pickedUp;
        private PowerUpPickUp.PICKUP _pickUpType;

        // Update is called once per frame
        void Update()
        {
            float time = Time.time;
            if (time < 0) { time = 0; }

            switch (_state)
            {
                case STATE.LIMBO:
                {
                    _pickUp.OnPickup += PickUpHandler;
                    _settings = Resources.LoadAll<PowerUpSettings>("PowerUp");
                    _state = STATE.STOPPED;
                }
                break;

                case STATE.STOPPED:
                    break;

                case STATE.ACTIVE:
                {
                    if (time >= _timeForNextPowerUp)
                    {
                        _pickUp.SetPickup();

                        _trackManager.SpawnAreas.GetRandomPoint(ref _pos);
                        _pickUp.transform.position = _pos;
                        _pickUp.gameObject.SetActive(true);
                        _miniMap.ShowPowerUpIcon(true);
                        _state = STATE.SPAWNED;
                    }
                }
                break;

                case STATE.SPAWNED:
                {
                    if (_pickedUp)
                    {
                        _pickedUp = false;

                        if (OnPickup != null)
                        {
                            OnPickup(_pickUpType);
                        }

                        _pickUp.gameObject.SetActive(false);
                        _miniMap.ShowPowerUpIcon(false);

                        // Example: picked up at t = 40 with a roll of 6.5, the next pickup spawns
                        // at t = 46.5.
                        _timeForNextPowerUp = time + Random.Range(_minTimeForNextPowerUp, _maxTimeForNextPowerUp);
                        _state = STATE.ACTIVE;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Called from the pickup's trigger; it stores the type so that the event is raised from
        /// Update while SPAWNED.
        /// </summary>
        private void PickUpHandler(PowerUpPickUp.PICKUP pickup)
        {
            _pickedUp = true;
            _pickUpType = pickup;
        }

        public void Reset()
        {
            float time = Time.time;
            if (time < 0) { time = 0; }

            _miniMap.ShowPowerUpIcon(false);
            _timeForNextPowerUp = time + Random.Range(_minTimeForNextPowerUp, _maxTimeForNextPowerUp);
            _state = STATE.ACTIVE;
        }

        public void Stop()
        {
            _miniMap.ShowPowerUpIcon(false);
            _pickUp.gameObject.SetActive(false);
            _state = STATE.STOPPED;
        }

        /// <summary>
        /// Linear search returning the first asset whose Type matches, or null when none matches or
        /// nothing has been loaded yet.
        /// </summary>
        public PowerUpSettings GetSettings(PowerUpPickUp.PICKUP pickup)
        {
            int i;
            int length;
            PowerUpSettings settings = null;

            if (_settings != null)
            {
                for (length = _settings.Length, i = 0; settings == null && i < length; i++)
                {
                    if (_settings[i].Type == pickup)
                    {
                        settings = _settings[i];
                    }
                }
            }

            return settings;
        }

        #region RATATOUILLES___________
        private enum STATE
        {
            LIMBO,
            STOPPED,
            ACTIVE,
            SPAWNED,
        }
        #endregion RATATOUILLES________
    } // class PowerUpManager
} // Namespace BloodDrift

/******	EOF	*****/
