/*
 * Lays a trail of mines behind the object while it moves, as a power-up with a countdown bar.
 * Activate and Stop only set flags, and Update reads them on the next frame through a three-state
 * machine. The first frame builds a fixed pool of mine instances, IDLE waits for a trigger, and
 * LAYING drops one mine each time the object has travelled FireInterval units since the last one.
 * Mines are taken from the pool in ring order, so once every slot is used the oldest mine is reset
 * and reused. The bar shows mines left over mines granted.
 */
using UnityEngine;
using Ixrito.Core;

namespace BloodDrift
{
    public class MineLayer : PowerUp
    {
        /// <summary>
        /// Mines granted per activation; each further Activate during laying adds this many again
        /// to both the remaining count and the total.
        /// </summary>
        public int MaxMines = 5;
        public int MinePoolSize = 20;
        /// <summary>
        /// Overwritten with FireInterval on every LAYING frame, so the inspector value does not set
        /// the spacing between mines.
        /// </summary>
        public float MineDistance = 1.0f;

        private STATE _state;
        private Vector3 _lastMinePos = Vector3.zero;

        [SerializeField]
        private bool _fire;
        private bool _stop;

        [SerializeField]
        private Mine    _minePrefab;
        [SerializeField]
        private Mine[]  _mines;
        private int     _currentMine;

        private int _minesToLay;
        private int _totalMines;

        [SerializeField]
        private PowerUpUI   _ui;

        // TIME VARS
        private float _time;
        private float _deltaTime;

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
                    _fire = false;
                    _stop = false;
                    InitMines();
                    _state = STATE.IDLE;
                }
                break;

                case STATE.IDLE:
                {
                    // A Stop that ended LAYING is still set when this runs on the next frame, so
                    // the mines are cleared here; this check comes before _fire, so an Activate
                    // from that frame is dropped.
                    if (_stop)
                    {
                        _stop = false;
                        _fire = false;
                        _ui.gameObject.SetActive(false);
                        KillMines();
                    }
                    else if (_fire)
                    {
                        _fire = false;
                        _lastMinePos = transform.position;
                        _minesToLay = MaxMines;

                        _totalMines = MaxMines;
                        _ui.SetBar(_minesToLay, _totalMines);
                        _ui.gameObject.SetActive(true);
                        _state = STATE.LAYING;
                    }
                }
                break;

                case STATE.LAYING:
                {
                    if (_fire)
                    {
                        _fire = false;
                        // Example with MaxMines 5: with three left of five, Activate gives eight
                        // left of ten, and the bar shows 8/10.
                        _minesToLay += MaxMines;
                        _totalMines += MaxMines;
                    }

                    MineDistance = FireInterval;
                    if (Vector3.Distance(transform.position, _lastMinePos) >= MineDistance)
                    {
                        LayMine();
                        _minesToLay--;
                        _lastMinePos = transform.position;
                    }

                    // _stop is not cleared here, so IDLE clears the mines on the next frame.
                    if (_minesToLay <= 0 || _stop)
                    {
                        _minesToLay = 0;
                        _ui.gameObject.SetActive(false);
                        _state = STATE.IDLE;
                    }
                    else
                    {
                        _ui.SetBar(_minesToLay, _totalMines);
                    }
                }
                break;
            }
        }

        private void InitMines()
        {
            int i;

            _mines = new Mine[MinePoolSize];
            for (i = 0; i < MinePoolSize; i++)
            {
                _mines[i] = Instantiate(_minePrefab);
            }

            _currentMine = 0;
        }

        private void KillMines()
        {
            int i;
            for (i = 0; i < MinePoolSize; i++)
            {
                _mines[i].ResetMine();
            }
        }

        private void LayMine()
        {
            SoundManager.PlaySound(22, false);

            // Resetting before arming lets a slot that still holds an earlier mine be reused; with
            // a pool of 20 the 21st mine takes slot 0 again.
            _mines[_currentMine].ResetMine();
            _mines[_currentMine].Arm();
            _mines[_currentMine].transform.position = transform.position;
            _currentMine++;
            if (_currentMine >= MinePoolSize)
            {
                _currentMine = 0;
            }
        }

        public void Activate()
        {
            _fire = true;
        }

        public void Stop()
        {
            _stop = true;
        }

        #region RATATOUILLES___________
        private enum STATE
        {
            LIMBO,
            IDLE,
            LAYING,
        }
        #endregion RATATOUILLES________
    } // class MineLayer
} // NameSpace BloodDrift

/******	EOF	*****/
