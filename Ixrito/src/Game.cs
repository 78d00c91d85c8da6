/*
 * Runs the main driving game as a per-frame state machine in Update, and holds the mode, level,
 * timer and score state it needs. Public calls such as Go, StopGame, RestartGameCallback and
 * NextLevel, as well as the power-up pickup event, only set flags. Update reads each flag in the
 * state that can act on it. Play moves from LIMBO through INITIALIZING and READY, then a
 * three-second intro, then DRIVING, and ends in GAME_OVER or LEVEL_COMPLETE. A stop request in any
 * state after READY returns to READY through SetReadyState. While driving, zombie hits reach
 * ZombieHitHandler, and _timeLeft is shared by that handler, AddScore and the countdown, so hits
 * and ended chains lengthen the same clock that Update runs down.
 */
using UnityEngine;
using Ixrito.ResourceManagement;
using Ixrito.UI.Other;
using Ixrito.GameFrameWork;
using Ixrito.Core;
using BloodDrift;
using Ixrito.Persistence;

/// <summary>
/// This class holds the state machine for the main game mechanic and also the game settings.
/// </summary>
public class Game : GameBase
{
    /// <summary>
    /// The mode decides the start time, which high score is shown, whether the clock runs down in
    /// DRIVING, and whether bonus time is shown to the player.
    /// </summary>
    public enum GAME_MODE 
    {
        HIGHSCORE_LEVELS,
        FREE_ROAM,
        HIGHSCORE_ENDLESS
    }

    /// <summary>
    /// Static, so it is shared across instances and keeps its value between restarts; it defaults
    /// to level mode.
    /// </summary>
    public static GAME_MODE GameMode = GAME_MODE.HIGHSCORE_LEVELS;
    /// <summary>
    /// Loaded from PlayerPrefs during INITIALIZING and shown as the high score when the mode is
    /// free roam.
    /// </summary>
    public static int FreeRoamHighScore = 0;
    /// <summary>
    /// Set when the kill target of a level is reached and cleared again by SetReadyState.
    /// </summary>
    public bool LevelComplete = false;

    /// <summary>
    /// INITIALIZING lasts one frame, because it always ends by calling SetReadyState, which moves
    /// the state on to READY.
    /// </summary>
    private enum STATE
    {
        LIMBO,
        INITIALIZING,
        READY,
        SHOWING_INTRO,
        DRIVING,
        GAME_OVER,
        LEVEL_COMPLETE
    }

    [SerializeField]
    private Nudge _nudge;
    [SerializeField]
    private Shaker _shaker;
    [SerializeField]
    private InGameMenu _gameMenu;
    [SerializeField]
    private Vehicle _car;
    [SerializeField]
    private Pool _zombiePool;
    [SerializeField]
    private PowerUpManager _powerUps;
    [SerializeField]
    private Tracker _tracker;
    /// <summary>
    /// Null marks a free slot; the array is rebuilt during initialization and passed to the minimap
    /// on every start.
    /// </summary>
    [SerializeField]
    private Zombie[] _activeZombies;
    [SerializeField]
    private TextMesh _counterText;
    [SerializeField]
    private TextMesh _gameOverCounterText;
    [SerializeField]
    private TextMesh _gameOverCounterTextShadow;
    [SerializeField]
    private TextMesh _gameOverCounterDecimalText;
    [SerializeField]
    private TextMesh _gameOverCounterDecimalTextShadow;
    [SerializeField]
    private MiniMap _miniMap;
    [SerializeField]
    private MessageManager _messages;
    [SerializeField]
    private MessageBox _messageBox;
    [SerializeField]
    private BonusTimeUI _bonusTimeUI;
    [SerializeField]
    private TrackManager _trackManager;
    [SerializeField]
    private ComboTracker _comboTracker;
    [SerializeField]
    private LevelManager _levelManager;

    /// <summary>
    /// Counts down from 3 on start, drops by one per second, and reaching 0 starts driving.
    /// </summary>
    [SerializeField]
    private int _introCounter = -1;
    /// <summary>
    /// Absolute Time.time at which the intro counter next ticks.
    /// </summary>
    private float _timeForNextIntroCounter = 0;

    /// <summary>
    /// Remaining play time in seconds; it can fall below zero while a chain of two or more is still
    /// running.
    /// </summary>
    [SerializeField]
    private float _timeLeft;
    /// <summary>
    /// The value from the previous frame, compared with the current value to detect crossing a
    /// whole second.
    /// </summary>
    private float _oldTimeLeft;
    private float _startTime = 60;
    /// <summary>
    /// Static; reset to 0 on each start and only advanced in the timed modes.
    /// </summary>
    public static float TimePlayed;
    /// <summary>
    /// Filled in by the level manager through ref in SetReadyState, for the current level.
    /// </summary>
    private LevelSettings _levelSettings = new LevelSettings();
    [SerializeField]
    private int _currentLevel = 1;
    [SerializeField]
    private int _zombiesKilledThisLevel = 0;

    private STATE _state;

    /// <summary>
    /// Request flags, cleared by Update in the state that handles them; a flag set while no state
    /// reads it stays set until one does.
    /// </summary>
    private bool _go;
    private bool _initialized;
    private bool _stop;
    private bool _start;
    private bool _nextLevel;

    /// <summary>
    /// Pending power-ups, set by PickUpHandler and applied on the next DRIVING frame.
    /// </summary>
    private bool _activateRaptors;
    private bool _activateMachineGun;
    private bool _activateBlades;
    private bool _activateMines;

    /// <summary>
    /// Only LIMBO reads this flag, so only the first call starts initialization.
    /// </summary>
    public override void Go()
    {
        _go = true;
    }

    /// <summary>
    /// The tracker stops at once, but the reset itself waits for the next Update in a state that
    /// reads _stop.
    /// </summary>
    public override void StopGame()
    {
        Debug.Log("STOP");
        _tracker.enabled = false;
        _stop = true;
    }

    public override bool IsInitialized()
    {
        return _initialized;
    }

    /// <summary>
    /// Only READY reads this flag, so a restart begins once the machine is back in READY.
    /// </summary>
    protected override void RestartGameCallback()
    {
        Debug.Log("START");
        _start = true;
    }

    /// <summary>
    /// Only LEVEL_COMPLETE reads this flag.
    /// </summary>
    public void NextLevel()
    {
        _nextLevel = true;
    }

    private void Update()
    {
        int combo;
        // Negative frame times and clock values are clamped to zero, so the countdown never runs
        // backwards.
        float deltaTime = Time.deltaTime;
        float now = Time.time;

        if (deltaTime < 0)
        {
            deltaTime = 0;
        }

        if (now < 0)
        {
            now = 0;
        }

        switch (_state)
        {
            case STATE.LIMBO:
                if (_go)
                {
                    _go = false;
                    // The handler is subscribed only once, when leaving LIMBO, so restarts do not
                    // add it twice.
                    _powerUps.OnPickup += PickUpHandler;
                    _state = STATE.INITIALIZING;
                    
                }
                break;
            case STATE.INITIALIZING:
                // The pool is initialized first because its size decides the length of the active
                // zombie array below.
                _zombiePool.Initialize();
                // GetInt returns 0 when the key has not been stored yet.
                FreeRoamHighScore = PlayerPrefs.GetInt("ZF_FRHS", 0);
                // One slot per pooled zombie, so AddZombie always has room for any object the pool
                // hands out.
                _activeZombies = new Zombie[_zombiePool.GetPoolSize()];
                for (int Index = 0; Index < _activeZombies.Length; ++Index)
                {
                    _activeZombies[Index] = null;
                }
               // From here on, IsInitialized reports true.
               _initialized = true;
               HideGameOverCounter();
               // Passing true starts from level 1 with a score of 0.
               SetReadyState( true );
                break;
            case STATE.READY:
                if (_start)
                {
                    _start = false;
                    _messageBox.Clear();
                    PlaceVehicleAtTrackStart();
                    _miniMap.Zombies = _activeZombies;
                    _powerUps.Reset();
                    _activateMachineGun = false;
                    _activateRaptors = false;
                    _activateBlades = false;
                    _activateMines = false;
                    // Trace of the countdown: at start+1 the counter shows 2, at start+2 it shows
                    // 1, and at start+3 it reaches 0 and driving begins.
                    _introCounter = 3;
                    _counterText.text = _introCounter.ToString();
                    // The chain window depends on the vehicle and is read again on every start.
                    _comboTracker.ChainTime = _car.GetComboChainTime();
                    _comboTracker.ResetChain();
                    _bonusTimeUI.Clear();
                    _timeForNextIntroCounter = now + 1;
                    _gameMenu.SetScore(SessionScore);
                    if (GameMode == GAME_MODE.FREE_ROAM)
                    {
                        _gameMenu.SetHiScore(FreeRoamHighScore);
                    }
                    else
                    {
                        // The stored high score is looked up by the current track index.
                        _gameMenu.SetHiScore(PersistenceManager<PersistentData>.Data.HighScore[_trackManager.CurrentTrackIndex]);
                    }
                    if (GameMode == GAME_MODE.HIGHSCORE_LEVELS)
                    {
                        _timeLeft = _levelSettings.StartTimeInSeconds;
                    }
                    else
                    {
                        // Free roam and endless modes always start with 30 seconds; only level
                        // mode uses the level's own start time.
                        _timeLeft = 30;
                    }
                    // SetHealth displays the remaining time.
                    _gameMenu.SetHealth(_timeLeft);
                    TimePlayed = 0;
                    SoundManager.PlaySound(3, false);
                    _state = STATE.SHOWING_INTRO;
                }
                break;
            case STATE.SHOWING_INTRO:
                if (_stop)
                {
                    _stop = false;
                    SetReadyState( true );
                }
                else
                {
                    // One tick is processed per second, measured against the scheduled time.
                    if (now >= _timeForNextIntroCounter)
                    {
                        --_introCounter;
                        if (_introCounter <= 0)
                        {
                            _counterText.text = string.Empty;
                            _car.StartCar();
                            // The tracker is enabled only once the car actually starts.
                            _tracker.enabled = true;
                            _state = STATE.DRIVING;
                            SoundManager.PlaySound(18, false);
                        }
                        else
                        {
                            SoundManager.PlaySound(3, false);
                            _counterText.text = _introCounter.ToString();
                            _timeForNextIntroCounter = now + 1;
                        }
                    }
                }
                break;
            case STATE.DRIVING:
                if (_stop)
                {
                    _stop = false;
                    SetReadyState( true );
                }
                else
                {
                    // A lost chain is scored here, so the time bonus arrives when the chain ends,
                    // not on each hit.
                    if (_comboTracker.ChainLost(out combo))
                    {
                        AddScore(combo);
                    }

                    // Pickups only set flags; they are acted on here so that they run only while
                    // driving.
                    if (_activateRaptors)
                    {
                        _activateRaptors = false;
                        _messages.ShowMessage(MessageManager.MESSAGE.POWERUP_RAPTORS, string.Empty);
                        SoundManager.PlaySound(20, true);
                        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.EGG));
                    }

                    if (_activateMachineGun)
                    {
                        _activateMachineGun = false;
                        _messages.ShowMessage(MessageManager.MESSAGE.POWERUP_GUN, string.Empty);
                        SoundManager.PlaySound(20, true);
                        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.GUN));
                    }

                    if (_activateBlades)
                    {
                        _activateBlades = false;
                        _messages.ShowMessage(MessageManager.MESSAGE.POWERUP_BLADES, string.Empty);
                        SoundManager.PlaySound(20, true);
                        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.BLADES));
                    }

                    if (_activateMines)
                    {
                        _activateMines = false;
                        _messages.ShowMessage(MessageManager.MESSAGE.POWERUP_MINES, string.Empty);
                        SoundManager.PlaySound(20, true);
                        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.MINES));
                    }

                    // Free roam skips the whole countdown and runs the car directly, so only hits
                    // change _timeLeft there.
                    if ((GameMode == GAME_MODE.HIGHSCORE_LEVELS) || (GameMode == GAME_MODE.HIGHSCORE_ENDLESS) )
                    {
                        _oldTimeLeft = _timeLeft;
                        _timeLeft -= deltaTime;
                        TimePlayed += deltaTime;

                        // The game does not end while a chain of two or more is still running,
                        // because a chain of 5 or more could still add time when it ends.
                        if ((_timeLeft < 0) && (_comboTracker.Combo < 2))
                        {
                            _timeLeft = 0;
                            _car.StopCar();
                            HideGameOverCounter();
                            // GameOver comes from the base class; the GAME_OVER state then waits
                            // for a stop request.
                            GameOver = true;
                            _state = STATE.GAME_OVER;
                        }
                        else
                        {
                            // The level is checked before counting down, so a level can complete
                            // with time still left; the countdown is drawn once as it stops.
                            if ((GameMode == GAME_MODE.HIGHSCORE_LEVELS) && (_zombiesKilledThisLevel >= _levelSettings.ZombiesToKill))
                            {
                                if (_timeLeft < 4)
                                {
                                    if (_timeLeft < 0)
                                    {
                                        ShowGameOverCounter(  0 );
                                    }
                                    else
                                    {
                                        // A tick plays each time the whole second changes between
                                        // frames. Example: going from 3.02 to 2.98 crosses 3 and
                                        // plays one tick.
                                        if ( (_oldTimeLeft > 4 && _timeLeft < 4) ||
                                            ( _oldTimeLeft > 3 && _timeLeft < 3 ) ||
                                            ( _oldTimeLeft > 2 && _timeLeft < 2 ) ||
                                            ( _oldTimeLeft > 1 && _timeLeft < 1 ) 
                                            )
                                        {
                                            SoundManager.PlaySound( 2, false );
                                        }
                                        ShowGameOverCounter(_timeLeft);
                                    }
                                }
                                else
                                {
                                    HideGameOverCounter();
                                }
                                // The car stops and its MainLoop is not called again until the
                                // next start.
                                _car.StopCar();
                                LevelComplete = true;
                                _state = STATE.LEVEL_COMPLETE;
                            }
                            else
                            {

                                // Shows the same final-seconds counter as the level-complete
                                // branch, but here play goes on.
                                if (_timeLeft < 4)
                                {
                                    if (_timeLeft < 0)
                                    {
                                        ShowGameOverCounter(0);
                                    }
                                    else
                                    {
                                        if ((_oldTimeLeft > 4 && _timeLeft < 4) ||
                                            (_oldTimeLeft > 3 && _timeLeft < 3) ||
                                            (_oldTimeLeft > 2 && _timeLeft < 2) ||
                                            (_oldTimeLeft > 1 && _timeLeft < 1)
                                            )
                                        {
                                            SoundManager.PlaySound(2, false);
                                        }
                                        ShowGameOverCounter(_timeLeft);
                                    }
                                }
                                else
                                {
                                    HideGameOverCounter();
                                }
                                // The car's MainLoop runs only on frames where play continues.
                                _car.MainLoop();
                            }
                        }
                    }
                    else
                    {
                        _car.MainLoop();
                    }

                    // Recycled zombies are freed before new ones are placed, so their pool slots
                    // can be handed out again in the same frame.
                    CleanUpZombies();
                    PlaceZombies();
                    // The menu is refreshed on every driving frame in every mode.
                    _gameMenu.SetScore(SessionScore);
                    _gameMenu.SetHealth(_timeLeft);
                    _gameMenu.SetLevel(_currentLevel);
                    _gameMenu.SetLevelProgress(_zombiesKilledThisLevel, _levelSettings.ZombiesToKill);
                }
                break;
            // The only way out of GAME_OVER is a stop request, which resets everything.
            case STATE.GAME_OVER:
                if (_stop)
                {
                    _stop = false;
                    SetReadyState( true );
                }
                break;
            case STATE.LEVEL_COMPLETE:
                if (_stop)
                {
                    _stop = false;
                    SetReadyState( true );
                }
                else if (_nextLevel)
                {
                    _nextLevel = false;
                    // The level is raised before SetReadyState so that the settings for the next
                    // level are loaded.
                    ++_currentLevel;
                    _start = true;
                    // false keeps the score and level number; the level was already increased
                    // above, so the new level's settings are loaded.
                    SetReadyState( false );
                    // SetReadyState turned the tracker off, so it is switched back on for the next
                    // level.
                    _tracker.enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Puts the car back at the start and loads the settings for _currentLevel; resetGame also sets
    /// the level to 1 and the score to 0.
    /// </summary>
    private void SetReadyState( bool resetGame )
    {
        // Stops tracking and the car, then puts the car on the track start position before any
        // state is reset.
        _tracker.enabled = false;
        _car.StopCar();
        _car.transform.position = _trackManager.StartPos.position;
        _car.transform.rotation = _trackManager.StartPos.rotation;
        if (resetGame)
        {
            _currentLevel = 1;
            SessionScore = 0;
            _powerUps.Stop();
        }
        LevelComplete = false;
        _zombiesKilledThisLevel = 0;
        // Reads _currentLevel after a possible reset, so passing true always loads the settings
        // for level 1.
        _levelManager.GetLevelSettings( ref _levelSettings, _currentLevel );
        _gameMenu.SetScore(SessionScore);
        _gameMenu.SetLevel(_currentLevel);
        _gameMenu.SetLevelProgress(_zombiesKilledThisLevel, _levelSettings.ZombiesToKill);
        HideGameOverCounter();
        // The next start request, whether set by the caller or by RestartGameCallback, is picked
        // up here.
        _state = STATE.READY;
    }

    private void PlaceZombies()
    {
        Zombie zombie;
        int Index, Size;
        float Distance = -80;
        float Side = 0;

        Vector3 SpawnPoint = Vector3.zero;

        // One pool request is made per slot, so at most pool-size zombies are placed in a frame.
        Size = _zombiePool.GetPoolSize();
        // Asks for every pool slot each frame; GetObject returns null once none are free, so only
        // free zombies are placed.
        for (Index = 0; Index < Size; ++Index)
        {
            Side = Random.Range(-10f, 10f);

            // Only a non-null result is placed; other requests in the loop have no effect.
            zombie = (Zombie)_zombiePool.GetObject();

            if (zombie != null)
            {
                // Subscribes only when there is no handler yet, so a reused zombie does not get
                // duplicate hit callbacks.
                if (zombie.OnHit == null)
                {
                    // Subscribing once per pooled object means each hit calls ZombieHitHandler
                    // exactly once.
                    zombie.OnHit += ZombieHitHandler;
                }
                // Set Spawn Area
                zombie.Destinations = _trackManager.SpawnAreas;
                zombie.ResetObject();

                // Get Spawn Point
                _trackManager.SpawnAreas.GetRandomPoint( ref SpawnPoint );
                // Registering the zombie lets CleanUpZombies find and recycle it later.
                AddZombie(zombie);

                // The zombie is positioned before it is activated and started, so it appears at
                // the spawn point.
                zombie.transform.position = SpawnPoint;
                zombie.gameObject.SetActive(true);
                zombie.Go();
                zombie.ShowOnMiniMap = true;

                Distance += 10;
            }
        }

    }

    /// <summary>
    /// Example: with slots [z, null, z, null], the zombie goes into index 1 and index 3 stays free.
    /// </summary>
    private void AddZombie(Zombie zombie)
    {
        int Index, Size;
        bool Added = false;
        Size = _activeZombies.Length;
        // Stores the zombie in the first empty slot and stops there; if no slot is empty, nothing
        // happens.
        for (Index = 0; Index < Size && !Added; ++Index)
        {
            if (_activeZombies[Index] == null)
            {
                _activeZombies[Index] = zombie;
                Added = true;
            }
        }
    }

    /// <summary>
    /// Returns each zombie that has raised its Recycle flag to the pool by its PoolIndex and frees
    /// its slot.
    /// </summary>
    private void CleanUpZombies()
    {
        int Index, Size;
        Zombie zombie;

        Size = _activeZombies.Length;
        for (Index = 0; Index < Size; ++Index)
        {
            zombie = _activeZombies[Index];
            if (zombie != null && zombie.Recycle)
            {
                // The flag is cleared so the object does not carry it when the pool hands it out
                // again.
                zombie.Recycle = false;
                _zombiePool.Recycle(zombie.PoolIndex);
                _activeZombies[Index] = null;
            }
        }
    }

    /// <summary>
    /// Returns every tracked zombie to the pool whether or not it asked to be recycled.
    /// </summary>
    public void RecycleAllZombies()
    {
        int Index, Size;
        Zombie zombie;

        Size = _activeZombies.Length;
        for (Index = 0; Index < Size; ++Index)
        {
            zombie = _activeZombies[Index];
            if (zombie != null)
            {
                zombie.Recycle = false;
                _zombiePool.Recycle(zombie.PoolIndex);
                _activeZombies[Index] = null;
            }
        }

        // Frees each tracked zombie first, then asks the pool to free everything left, so no slot
        // stays filled.
        _zombiePool.RecycleAll();
    }

    /// <summary>
    /// A hit adds one to the score, one to the level kill count, and one link to the combo chain.
    /// </summary>
    private void ZombieHitHandler(Vector3 pos)
    {
        ++SessionScore;
        ++_zombiesKilledThisLevel;
        _comboTracker.Chain();
        // Every hit adds half a second in all modes; it is only shown to the player in timed
        // modes.
        _timeLeft += 0.5f;

        if ((GameMode == GAME_MODE.HIGHSCORE_LEVELS)  || (GameMode == GAME_MODE.HIGHSCORE_ENDLESS) )
        {
            _messageBox.AddMessage("+0.50 second");
            _bonusTimeUI.AddTime(0.5f);
        }
        // The direction runs from the hit point to the nudge object and drives both the push and
        // the camera shake.
        Vector3 direction = _nudge.transform.position - pos;
        _nudge.Push( direction );
        _shaker.IncreaseTrauma(0.5f, direction);
        _car.EnableTireTrack();
    }

    /// <summary>
    /// Called when a chain ends; chains shorter than 5 give nothing, so a combo of 4 changes
    /// neither time nor messages.
    /// </summary>
    private void AddScore( int combo )
    {
        if (combo >= 5)
        {
            float delta;

            // Example: a combo of 7 adds 3.5 s.
            delta = (combo / 2f);
            // Time that went below zero while a chain was running is cleared before the bonus is
            // added, so the bonus is not used up by it.
            if (_timeLeft < 0)
            {
                _timeLeft = 0;
            }
            _timeLeft += delta;

            if ((GameMode == GAME_MODE.HIGHSCORE_LEVELS) || (GameMode == GAME_MODE.HIGHSCORE_ENDLESS) )
            {
                // F2 formats 3.5 as "3.50", so the messages read "+3.50s" and "+3.50 seconds".
                string deltaString = delta.ToString("F2");
                _messages.ShowMessage(MessageManager.MESSAGE.EXTENDED_TIME, "+" + deltaString + "s");
                _messageBox.AddMessage("+" + deltaString + " seconds");
                _bonusTimeUI.AddTime(delta);
            }
            // The thresholds pick one message: 15 or more gives the 15X message, 10 to 14 gives
            // 10X, and 5 to 9 gives 5X.
            if (combo >= 15)
            {
                _messages.ShowMessage(MessageManager.MESSAGE.COMBO_15X, string.Empty + combo + "X");
            }
            else
            {
                if (combo >= 10)
                {
                    _messages.ShowMessage(MessageManager.MESSAGE.COMBO_10X, string.Empty + combo + "X");
                }
                else
                {
                    if (combo >= 5)
                    {
                        _messages.ShowMessage(MessageManager.MESSAGE.COMBO_5X, string.Empty + combo + "X");
                    }
                }
            }
            SoundManager.PlaySound( 13, false );
        }
    }

    /// <summary>
    /// The shadow meshes are cleared along with the main text so that no outline is left behind.
    /// </summary>
    private void HideGameOverCounter()
    {
        _gameOverCounterText.text = string.Empty;
        _gameOverCounterTextShadow.text = string.Empty;
        _gameOverCounterDecimalText.text = string.Empty;
        _gameOverCounterDecimalTextShadow.text = string.Empty;
    }

    /// <summary>
    /// A value that is not negative is expected; callers pass 0 in place of negative time.
    /// </summary>
    private void ShowGameOverCounter(float time)
    {
        int Secs = (int)time;
        // Example: 2.457 gives 2 seconds and 45 hundredths; the fraction is cut off, not rounded.
        int Centi = (int)((time - Secs) * 100);
        _gameOverCounterText.text = Secs.ToString();
        _gameOverCounterTextShadow.text = Secs.ToString();
        // The "00" format pads to two digits, so 5 hundredths shows as "05".
        _gameOverCounterDecimalText.text = Centi.ToString("00");
        _gameOverCounterDecimalTextShadow.text = Centi.ToString("00");
    }

    /// <summary>
    /// Pickup values not listed here are ignored.
    /// </summary>
    private void PickUpHandler(PowerUpPickUp.PICKUP pickup)
    {
        switch (pickup)
        {
            case PowerUpPickUp.PICKUP.EGG:
                _activateRaptors = true;
                break;
            case PowerUpPickUp.PICKUP.GUN:
                _activateMachineGun = true;
                break;
            case PowerUpPickUp.PICKUP.BLADES:
                _activateBlades = true;
                break;
            case PowerUpPickUp.PICKUP.MINES:
                _activateMines = true;
                break;
        }
    }

    /// <summary>
    /// Also tells the minimap the centre of the current track.
    /// </summary>
    public void PlaceVehicleAtTrackStart()
    {
        _car.StopCar();
        _car.transform.position = _trackManager.StartPos.position;
        _car.transform.rotation = _trackManager.StartPos.rotation;
        _miniMap.TrackCenter = _trackManager.GetTrackCenter();
    }

    /// <summary>
    /// These three apply a power-up directly, without the DRIVING flag path, so no message or sound
    /// plays.
    /// </summary>
    public void ActivateBlades()
    {
        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.BLADES));
    }

    public void FireMachineGun()
    {
        _car.ActivatePowerUp( _powerUps.GetSettings( PowerUpPickUp.PICKUP.GUN ) );
    }

    public void ActivateRaptors()
    {
        _car.ActivatePowerUp(_powerUps.GetSettings(PowerUpPickUp.PICKUP.EGG));
    }

}
