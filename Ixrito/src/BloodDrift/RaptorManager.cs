/*
 * Runs the raptor power-up: for a limited time every raptor in the list appears at the vehicle and
 * chases its target, while a bar shows the time left. Activate and Stop set flags that Update
 * reads on the next frame. The first frame hides all raptors, and each activation during the
 * active phase extends the deadline by ActiveTime.
 */
using UnityEngine;

namespace BloodDrift
{
    public class RaptorManager : PowerUp
    {
        [SerializeField]
        private Raptor[]        _raptors;

        [SerializeField]
        private PowerUpUI       _ui;

        /// <summary>
        /// Absolute Time.time at which the raptors are hidden again.
        /// </summary>
        private float           _timeToDeactivate;

        private STATE _state;
        private bool _activate;
        private bool _stop;

        // TIME VARS
        private float _time;
        private float _deltaTime;
        private float _totalTime;

        // Update is called once per frame
        void Update()
        {
            _time = Time.time;
            _deltaTime = Time.deltaTime;
            if (_time < 0) { _time = 0; }
            if (_deltaTime < 0) { _deltaTime = 0.1f; }

            switch (_state)
            {
                case STATE.LIMBO:
                {
                    _activate = false;
                    _stop = false;
                    ActivateRaptors(false);
                    _state = STATE.INACTIVE;
                }
                break;

                case STATE.INACTIVE:
                {
                    // A Stop that ended the active phase is still set here on the next frame,
                    // where it is cleared along with any pending Activate.
                    if (_stop)
                    {
                        _stop = false;
                        _activate = false;
                        _ui.gameObject.SetActive(false);
                    }
                    else if (_activate)
                    {
                        _activate = false;
                        ActivateRaptors(true);
                        _timeToDeactivate = _time + ActiveTime;

                        _totalTime = ActiveTime;
                        _ui.SetBar(_timeToDeactivate - _time, _totalTime);
                        _ui.gameObject.SetActive(true);
                        _state = STATE.ACTIVE;
                    }
                }
                break;

                case STATE.ACTIVE:
                {
                    // Example with ActiveTime 8: a start at t = 10 gives a deadline of 18; another
                    // Activate at t = 14 moves it to 26 with a total of 16, so the bar shows
                    // 12/16.
                    if (_activate)
                    {
                        _activate = false;
                        _timeToDeactivate += ActiveTime;
                        _totalTime += ActiveTime;
                    }

                    // _stop is not cleared here; INACTIVE clears it on the next frame.
                    if (_time >= _timeToDeactivate || _stop)
                    {
                        ActivateRaptors(false);
                        _ui.gameObject.SetActive(false);
                        _state = STATE.INACTIVE;
                    }
                    else
                    {
                        _ui.SetBar(_timeToDeactivate - _time, _totalTime);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Forwards the flag to every raptor; an empty array does nothing.
        /// </summary>
        private void ActivateRaptors(bool activate)
        {
            int i;
            int length = _raptors.Length;

            for (i = 0; i < length; i++)
            {
                _raptors[i].Activate(activate);
            }
        }

        public void Activate()
        {
            _activate = true;
        }

        public void Stop()
        {
            _stop = true;
        }

        #region RATATOUILLES___________
        private enum STATE
        {
            LIMBO,
            INACTIVE,
            ACTIVE,
        }
        #endregion RATATOUILLES________
    } // class RaptorManager
} // namespace BloodDrift

/******	EOF	*****/
