/*
 * Runs the whole app as one state machine polled from Update: after Go() it plays the splash,
 * optionally logs in, starts purchasing, brings up the menus and the game, then flies the camera
 * to the main menu. From there it handles level select, play, pause, level complete, game over
 * with ads, rewarded ads, ad-remover purchases, leaderboards and achievements, vehicle unlocks and
 * quitting. Menu buttons reach it only as flags set by MainMenuHandler, which the current state
 * reads and ResetEvents clears. Ads, purchases, logins and camera moves finish in handlers that
 * set done flags for later frames, and _returnState records where a detour comes back to through
 * BackToReturnState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Ixrito;
using Ixrito.Language;
using Ixrito.Persistence;
using Ixrito.UI.Menu;
using Ixrito.Tools.Motion;
using UnityEngine.Analytics;
using Firebase.Analytics;

namespace Ixrito.GameFrameWork
{
    /// <summary>
    /// A MonoBehaviour, so Unity calls Update once per frame. Nothing advances until Go() has been
    /// called, and the handlers are subscribed at that point rather than in Awake or Start.
    /// </summary>
    public class Main : MonoBehaviour
    {
        /// <summary>
        /// Optional. When it is assigned, every frame writes the name of the current state into it.
        /// </summary>
        [SerializeField]
        private TextMesh _splashDebug;

        /// <summary>
        /// Only its near clip plane is touched here: 1 when the camera reaches the main menu and 20
        /// when a game starts.
        /// </summary>
        [SerializeField]
        private Camera _camera;

        /// <summary>
        /// Set by Go() and read only in LIMBO_IN, which clears it. ResetEvents leaves it alone.
        /// </summary>
        private bool _go = false;
        /// <summary>
        /// This group of flags records menu button presses from MainMenuHandler. A flag stays set
        /// until a state acts on it and calls ResetEvents. A press the current state does not
        /// handle can therefore still be pending when another state starts reading.
        /// </summary>
        private bool _startGame = false;
        private bool _startFreeRoam = false;
        private bool _pause = false;
        private bool _back = false;
        private bool _retry = false;
        private bool _selectMainMenu = false;
        private bool _quit = false;
        private bool _showLanguageMenu = false;
        private bool _delayAds = false;
        private bool _removeAds = false;
        private bool _restorePurchases = false;
        private bool _showAchievements = false;
        private bool _showLeaderboard = false;
        private bool _logout = false;
        private bool _continue = false;
        private bool _nextVehicle = false;
        private bool _prevVehicle = false;
        private bool _levelSelected = false;
        /// <summary>
        /// These two flags remember which overlay was asked for when a login detour began.
        /// AUTHENTICATING opens that overlay and then clears both flags, so a later login does not
        /// open it again.
        /// </summary>
        private bool _showAchievementsAfterAuthenticating = false;
        private bool _showLeaderboardsAfterAuthenticating = false;
        /// <summary>
        /// Cleared just before ScoreReporter.Login() and set by AuthenticationHandler. It is also
        /// set directly when no login is attempted, so LOADING_1_AUTHENTICATING can go on.
        /// </summary>
        private bool _authenticationDone = false;
        /// <summary>
        /// Set by the mover's OnArrived event. When there is no mover it is set at once, so the
        /// MOVING_CAMERA states go on in the next frame.
        /// </summary>
        private bool _cameraArrived = false;
        /// <summary>
        /// Set by both ad handlers. ShowAd and ShowRewardedAd also leave it true when no ad is
        /// actually shown, so the state waiting on it moves on in the next frame.
        /// </summary>
        private bool _adDone = false;
        /// <summary>
        /// Cleared before each Buy and set by PurchaseDoneHandler whatever the result.
        /// BUYING_AD_REMOVER waits on it.
        /// </summary>
        private bool _purchaseDone = false;
        /// <summary>
        /// ShowRewardedAd resets it for each attempt. Only a successful RewardedAdDoneHandler sets
        /// it, and it decides whether SHOWING_REWARDED_AD unlocks a vehicle.
        /// </summary>
        private bool _rewardedAdSuccess = false;

        [SerializeField]
        private AdManager _adManager;

        [SerializeField]
        private AdRemover _adRemover;

        [SerializeField]
        private Splash _splash;

        [SerializeField]
        private Game _game;

        [SerializeField]
        private Mover _mover;

        [SerializeField]
        private MenuManager _menuManager;

        [SerializeField]
        private MainMenu _mainMenu;

        [SerializeField]
        private UnlockVehicleMenu _unlockMenu;

        /// <summary>
        /// Also published as Zombie.VehicleRef when the game starts.
        /// </summary>
        [SerializeField]
        private Vehicle _vehicle;

        /// <summary>
        /// Measured in unscaled seconds from the frame LIMBO_IN handles Go().
        /// </summary>
        [SerializeField]
        private float _splashDuration = 10f;

        /// <summary>
        /// A shared deadline in unscaled time. It is used first for the end of the splash and later
        /// for how long the game-over screen lingers.
        /// </summary>
        private float _timeToContinue;
        private float _gameOverLingerTime = 3f;

        [SerializeField]
        private TrackManager _trackManager;
        
        [SerializeField]
        private CoinSpawner _coinSpawner;

        [SerializeField]
        private GameObject _tracker;

        /// <summary>
        /// 8 * 60 = 480 unscaled seconds. After AdDoneHandler runs, ShowAd shows no non-rewarded ad
        /// until this much time has passed.
        /// </summary>
        private float _adDelayTime = 8 * 60;
        /// <summary>
        /// Starts at 0, so the first non-rewarded ad is allowed as soon as one is ready.
        /// </summary>
        private float _timeToStopDelayingAd;

        /// <summary>
        /// Holds Time.timeScale from just before a state freezes the game with 0. Leaving the pause
        /// or unlock screen puts that value back.
        /// </summary>
        private float _resumeTimeScale;
        /// <summary>
        /// Set to 0, 1 or 2 by the three track buttons and applied once SHOWING_LEVEL_SELECT sees
        /// _levelSelected.
        /// </summary>
        private int _trackIndex;

        public int Coins;

        /// <summary>
        /// LIMBO_IN is the first member, so it is the default value of _state. The LOADING_1 to
        /// LOADING_4 states run in order, and LIMBO_OUT has no case in Update, so nothing happens
        /// after quitting.
        /// </summary>
        private enum STATE
        {
            LIMBO_IN,
            SHOWING_SPLASH,
            LOADING_1_AUTHENTICATING,
            LOADING_2_INITIALIZING_ADREMOVER,
            LOADING_3_MENUS,
            LOADING_4_GAME,
            SHOWING_INITIAL_LANGUAGE_MENU,
            SHOWING_LANGUAGE_MENU,
            MOVING_CAMERA_TO_MAIN_MENU,
            SHOWING_MAIN_MENU,
            MOVING_CAMERA_TO_GAME,
            SHOWING_GAME,
            SHOWING_GAME_OVER,
            SHOWING_GAME_OVER_AD,
            SHOWING_MAIN_MENU_AD,
            SHOWING_GAME_OVER_MENU,
            SHOWING_PAUSE_MENU,
            SHOWING_EXIT_CONFIRM,
            QUITTING,
            SHOWING_REWARDED_AD,
            BUYING_AD_REMOVER,
            RESTORING_PURCHASES,
            STARTING_AUTHENTICATION,
            AUTHENTICATING,
            LOGGING_OUT,
            SHOWING_LEVEL_COMPLETE,
            SHOWING_LEVEL_SELECT,
            UNLOCKING_NEW_VEHICLE,
            LIMBO_OUT
        }

        private STATE _state;
        /// <summary>
        /// Where a detour goes back to. Each detour sets it before entering its state, and
        /// BackToReturnState both shows the matching menu and sets _state to it.
        /// </summary>
        private STATE _returnState;
        /// <summary>
        /// Unscaled time, clamped at zero, refreshed at the top of each Update. Timers keep running
        /// while Time.timeScale is 0.
        /// </summary>
        private float _currentTime;

        /// <summary>
        /// Clears only the button flags. _go, the completion flags (_adDone, _purchaseDone,
        /// _authenticationDone, _cameraArrived) and the after-authenticating flags keep their
        /// values.
        /// </summary>
        private void ResetEvents()
        {
            _startGame = false;
            _startFreeRoam = false;
            _pause = false;
            _back = false;
            _retry = false;
            _selectMainMenu = false;
            _quit = false;
            _showLanguageMenu = false;
            _removeAds = false;
            _delayAds = false;
            _restorePurchases = false;
            _showAchievements = false;
            _showLeaderboard = false;
            _logout = false;
            _continue = false;
            _nextVehicle = false;
            _prevVehicle = false;
            _levelSelected = false;
        }

        /// <summary>
        /// Called once, from LIMBO_IN. ScoreReporter and AdRemover are subscribed through static
        /// events, and nothing here unsubscribes, so a second call would make every handler run
        /// twice. The mover is optional, which is why it is checked for null.
        /// </summary>
        private void HookHandlers()
        {
            ScoreReporter.OnAuthenticated += AuthenticationHandler;
            AdRemover.OnPurchaseDone += PurchaseDoneHandler;

            _menuManager.OnButtonUp += MainMenuHandler;
            _adManager.OnAdDone += AdDoneHandler;
            _adManager.OnRewardedAdDone += RewardedAdDoneHandler;
            if (_mover != null)
            {
                _mover.OnArrived += CameraArrivedHandler;
            }
        }

        /// <summary>
        /// Each frame handles at most one transition. Inside a state, the order of the if / else if
        /// chain decides which pending button wins.
        /// </summary>
        private void Update()
        {
            _currentTime = Time.unscaledTime;
            if (_currentTime < 0)
            {
                _currentTime = 0;
            }

            if (_splashDebug != null)
            {
                // ToString on an enum gives the member name, for example SHOWING_MAIN_MENU.
                _splashDebug.text = _state.ToString();
            }

            switch (_state)
            {
                case (STATE.LIMBO_IN):
                    if (_go)
                    {
                        _go = false;
                        HookHandlers();
                        _splash.Go();
                        // For example, with Go() handled at 2 s and the default 10 s duration, the
                        // splash state moves on once unscaled time reaches 12 s.
                        _timeToContinue = _splashDuration + _currentTime;
                        Zombie.VehicleRef = _vehicle;
                        _state = STATE.SHOWING_SPLASH;
                    }
                break;
                case (STATE.SHOWING_SPLASH):
                    if (_currentTime >= _timeToContinue)
                    {
                        // With auto-login, the login starts only after the splash and the next
                        // state waits for AuthenticationHandler. Without it, the flag is set at
                        // once and loading goes on in the next frame.
                        if (ScoreReporter.AutoLogin)
                        {
                            _authenticationDone = false;
                            ScoreReporter.Login();
                        }
                        else
                        {
                            _authenticationDone = true;
                        }
                        _state = STATE.LOADING_1_AUTHENTICATING;
                    }
                break;
                case (STATE.LOADING_1_AUTHENTICATING):
                    if (_authenticationDone)
                    {
                        // Purchasing is only started here. No later state waits for it to finish.
                        _adRemover.InitializePurchasing();
                        _state = STATE.LOADING_2_INITIALIZING_ADREMOVER;
                    }
                break;
                case (STATE.LOADING_2_INITIALIZING_ADREMOVER):
                    // A one-frame state: the menus start, and the next state polls until they
                    // report they are initialized.
                    _menuManager.Go();
                    _state = STATE.LOADING_3_MENUS;
                break;
                case (STATE.LOADING_3_MENUS):
                    if (_menuManager.IsInitialized())
                    {
                        // Menus are ready, so the game is placed on the track with index 2, the
                        // one SELECT_TRACK_3 picks. The tracker object is aligned to that track's
                        // TrackerPos before the game starts.
                        _trackManager.SetTrack(2);
                        _tracker.transform.position = _trackManager.TrackerPos.position;
                        _tracker.transform.rotation = _trackManager.TrackerPos.rotation;

                        _game.Go();
                        _state = STATE.LOADING_4_GAME;
                    }
                break;
                case (STATE.LOADING_4_GAME):
                    if (_game.IsInitialized())
                    {
                        // Loading is finished. Camera target 1 is the one used every time the
                        // camera heads for the main menu, and target 0 is used for play.
                        _vehicle.ShowAllModels();
                        ResetEvents();
                        _splash.Stop();
                        if (_mover != null)
                        {
                            _cameraArrived = false;
                            _mover.SetTarget(1);
                            _mover.GoToTarget();
                        }
                        else
                        {
                            _cameraArrived = true;
                        }
                        // The first-run flag is read for analytics before it is cleared, so only
                        // the very first launch reports true.
                        Analytics.CustomEvent("game.loaded", new Dictionary<string, object>
                        {
                            { "firstTime", PersistenceManager<PersistentData>.RunForTheFirstTime }
                        });
                        if (PersistenceManager<PersistentData>.RunForTheFirstTime)
                        {
                            PersistenceManager<PersistentData>.RunForTheFirstTime = false;
                        }
                        _state = STATE.MOVING_CAMERA_TO_MAIN_MENU;
                    }
                break;
                // Only _back leaves this first-run language menu, and each language button sets
                // _back after setting the language. Unlike the other language state, Escape is not
                // accepted here.
                case (STATE.SHOWING_INITIAL_LANGUAGE_MENU):
                    if (_back)
                    {
                        ResetEvents();
                        _menuManager.Show(MenuID.MAIN_MENU, true);
                        _state = STATE.SHOWING_MAIN_MENU;
                    }
                break;
                // Opened from the main menu or the pause menu. _returnState, set when it opened,
                // decides which one it goes back to.
                case (STATE.SHOWING_LANGUAGE_MENU):
                    if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        BackToReturnState();
                    }
                break;
                case (STATE.MOVING_CAMERA_TO_MAIN_MENU):
                    if (_cameraArrived)
                    {
                        ResetEvents();
                        _camera.nearClipPlane = 1;
                        // On first run, the language menu is shown only when more than one
                        // language is supported. With a single language it is set automatically
                        // and the main menu opens straight away.
                        if (Texts.LanguageNeverSet)
                        {
                            if (Texts.SupportedNumberOfLanguages() > 1)
                            {
                                _menuManager.Show(MenuID.LANGUAGE_MENU, false);
                                _state = STATE.SHOWING_INITIAL_LANGUAGE_MENU;
                            }
                            else
                            {
                                Texts.SetLanguageToFirstSupportedLanguage();
                                _menuManager.Show(MenuID.MAIN_MENU, true);
                                _state = STATE.SHOWING_MAIN_MENU;
                            }
                        }
                        else
                        {
                            _menuManager.Show(MenuID.MAIN_MENU, true);
                            _state = STATE.SHOWING_MAIN_MENU;
                        }
                    }
                break;
                case (STATE.SHOWING_MAIN_MENU):
                    // A start press does nothing while the shown model is locked. The flag is not
                    // cleared in that case, so the else-if branches below are still checked in the
                    // same frame.
                    if ((_startGame || _startFreeRoam) && !_vehicle.CurrentModelLocked())
                    {
                        if (_startFreeRoam)
                        {
                            Analytics.CustomEvent("start.freeroam");
                            Game.GameMode = Game.GAME_MODE.FREE_ROAM;
                        }
                        else
                        {
                            Analytics.CustomEvent("start.endless");
                            Game.GameMode = Game.GAME_MODE.HIGHSCORE_ENDLESS;
                        }
                        ResetEvents();
                        // The model shown in the menu is fixed before the level select opens.
                        _vehicle.SelectModel();
                        _menuManager.Show(MenuID.LEVEL_SELECT_MENU, true);
                        _state = STATE.SHOWING_LEVEL_SELECT;
                    }
                    else if (_showLanguageMenu)
                    {
                        ResetEvents();
                        _returnState = STATE.SHOWING_MAIN_MENU;
                        _menuManager.Show(MenuID.LANGUAGE_MENU, true);
                        _state = STATE.SHOWING_LANGUAGE_MENU;
                    }
                    else if (_delayAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        ShowRewardedAd();
                        _returnState = STATE.SHOWING_MAIN_MENU;
                        _state = STATE.SHOWING_REWARDED_AD;
                    }
                    else if (_removeAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        // Cleared before Buy rather than after it, so a completion that Buy
                        // reports at once is not lost.
                        _purchaseDone = false;
                        _adRemover.Buy();
                        _returnState = STATE.SHOWING_MAIN_MENU;
                        _state = STATE.BUYING_AD_REMOVER;
                    }
                    else if (_restorePurchases)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        _returnState = STATE.SHOWING_MAIN_MENU;
                        _state = STATE.RESTORING_PURCHASES;
                    }
                    else if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        _menuManager.Show(MenuID.EXIT_CONFIRM, true);
                        _state = STATE.SHOWING_EXIT_CONFIRM;
                    }
                    else if (_showAchievements)
                    {
                        ResetEvents();
                        ShowAchievements(STATE.SHOWING_MAIN_MENU);
                    }
                    else if (_showLeaderboard)
                    {
                        ResetEvents();
                        ShowLeaderboards(STATE.SHOWING_MAIN_MENU);
                    }
                    else if (_logout)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        _state = STATE.LOGGING_OUT;
                    }
                    else if (_nextVehicle)
                    {
                        ResetEvents();
                        // The start button is refreshed after each model change, because starting
                        // depends on whether the new model is locked.
                        _vehicle.SetNextModel();
                        _mainMenu.UpdateStartButton();
                    }
                    else if (_prevVehicle)
                    {
                        ResetEvents();
                        _vehicle.SetPrevModel();
                        _mainMenu.UpdateStartButton();
                    }
                break;
                case (STATE.SHOWING_LEVEL_SELECT):
                    // The chosen track is applied the same way as at load time. The vehicle goes
                    // to the track start, all zombies are recycled and the camera flies to game
                    // target 0.
                    if (_levelSelected)
                    {
                        ResetEvents();
                        Analytics.CustomEvent("level.selected", new Dictionary<string, object>
                        {
                            { "track", _trackIndex }
                        });
                        _trackManager.SetTrack(_trackIndex);
                        _tracker.transform.position = _trackManager.TrackerPos.position;
                        _tracker.transform.rotation = _trackManager.TrackerPos.rotation;

                        _game.PlaceVehicleAtTrackStart();
                        _game.RecycleAllZombies();
                        _menuManager.Hide();
                        if (_mover != null)
                        {
                            _cameraArrived = false;
                            _mover.SetTarget(0);
                            _mover.GoToTarget();
                        }
                        else
                        {
                            _cameraArrived = true;
                        }
                        _state = STATE.MOVING_CAMERA_TO_GAME;
                    }
                    else if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        _menuManager.Show(MenuID.MAIN_MENU, true);
                        _state = STATE.SHOWING_MAIN_MENU;
                    }
                break;
                case (STATE.LOGGING_OUT):
                    // Signs the player out (and turns auto-login off), then shows the main menu again.
                    Ixrito.GPG.GPGInterface.LogOut();
                    _menuManager.Show(MenuID.MAIN_MENU, true);
                    _state = STATE.SHOWING_MAIN_MENU;
                break;
                // A one-frame state. The done flag is cleared before Login, so only this login's
                // completion ends AUTHENTICATING.
                case (STATE.STARTING_AUTHENTICATION):
                    _authenticationDone = false;
                    ScoreReporter.Login();
                    _state = STATE.AUTHENTICATING;
                break;
                case (STATE.AUTHENTICATING):
                    // AuthenticationHandler sets the flag whatever the result. This branch
                    // therefore runs once the login has finished, and afterwards it always clears
                    // both after-authenticating flags.
                    if (_authenticationDone)
                    {
                        ResetEvents();
                        if (_showAchievementsAfterAuthenticating)
                        {
                            ScoreReporter.ShowAchievements();
                        }
                        else if (_showLeaderboardsAfterAuthenticating)
                        {
                            ScoreReporter.ShowLeaderboards();
                        }
                        _showAchievementsAfterAuthenticating = false;
                        _showLeaderboardsAfterAuthenticating = false;
                        BackToReturnState();
                    }
                break;
                case (STATE.MOVING_CAMERA_TO_GAME):
                    if (_cameraArrived)
                    {
                        ResetEvents();
                        // The game restarts on the track already set. Coins are turned off in free
                        // roam, and in endless mode they are turned on and moved.
                        _game.ReStartGame();
                        _menuManager.Show(MenuID.IN_GAME_MENU, true);
                        if (Game.GameMode == Game.GAME_MODE.FREE_ROAM)
                        {
                            _coinSpawner.EnableCoin(false);
                        }
                        else
                        {
                            _coinSpawner.EnableCoin(true);
                            _coinSpawner.RelocateCoin();
                        }
                        _camera.nearClipPlane = 20;
                        Analytics.CustomEvent("playing.game");
                        _state = STATE.SHOWING_GAME;
                    }
                break;
                case (STATE.SHOWING_GAME):
                    // Saves pending persistent changes in every frame of play.
                    PersistenceManager<PersistentData>.SaveIfDirty(true);
                    // Once 50 or more blocks are stored and some model is still locked, a random
                    // model is unlocked and time freezes under the unlock screen. This check comes
                    // before level complete, game over and pause.
                    if (PersistenceManager<PersistentData>.Data.Blocks >= 50 && _vehicle.LockedModels() > 0)
                    {
                        ResetEvents();
                        _resumeTimeScale = Time.timeScale;
                        Time.timeScale = 0;
                        FirebaseAnalytics.LogEvent("unlock_vehicle_by_playing");
                        _unlockMenu.ShowModel(_vehicle.UnlockRandomModel());
                        _menuManager.Show(MenuID.UNLOCKING_VEHICLE_MENU, true);
                        _returnState = STATE.SHOWING_GAME;
                        _state = STATE.UNLOCKING_NEW_VEHICLE;
                    }
                    else if (_game.LevelComplete)
                    {
                        _menuManager.Show(MenuID.LEVEL_COMPLETE, true);
                        _state = STATE.SHOWING_LEVEL_COMPLETE;
                    }
                    else if (_game.GameOver)
                    {
                        // The game-over screen lingers for _gameOverLingerTime (3 s) of unscaled
                        // time before the ad.
                        _timeToContinue = _currentTime + _gameOverLingerTime;
                        _menuManager.Show(MenuID.GAME_OVER, true);
                        _state = STATE.SHOWING_GAME_OVER;
                    }
                    else if (_pause || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        // Only on pause in free roam is a new session best saved. For example, a
                        // SessionScore of 120 against a FreeRoamHighScore of 100 stores 120 in
                        // memory and under its PlayerPrefs key.
                        if (Game.GameMode == Game.GAME_MODE.FREE_ROAM && GameBase.SessionScore > Game.FreeRoamHighScore)
                        {
                            Game.FreeRoamHighScore = GameBase.SessionScore;
                            PlayerPrefs.SetInt("ZF_FRHS", Game.FreeRoamHighScore);
                        }
                        _resumeTimeScale = Time.timeScale;
                        Time.timeScale = 0;
                        _menuManager.Show(MenuID.PAUSE_MENU, true);
                        _state = STATE.SHOWING_PAUSE_MENU;
                    }
                break;
                // Restores the time scale saved when the screen opened and goes back to
                // _returnState. Coming from play that is SHOWING_GAME; coming from a rewarded ad
                // it is the main menu or the camera move toward it.
                case (STATE.UNLOCKING_NEW_VEHICLE):
                    if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        Time.timeScale = _resumeTimeScale;
                        BackToReturnState();
                    }
                break;
                // Resuming restores the saved time scale. Retry and Main Menu both stop the game
                // and set the time scale to 1 before leaving, so play does not stay frozen.
                case (STATE.SHOWING_PAUSE_MENU):
                    if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        Time.timeScale = _resumeTimeScale;
                        _menuManager.Show(MenuID.IN_GAME_MENU, true);
                        _state = STATE.SHOWING_GAME;
                    }
                    else if (_retry)
                    {
                        ResetEvents();
                        _game.StopGame();
                        Time.timeScale = 1;
                        _menuManager.Hide();
                        if (_mover != null)
                        {
                            _cameraArrived = false;
                            _mover.SetTarget(0);
                            _mover.GoToTarget();
                        }
                        else
                        {
                            _cameraArrived = true;
                        }
                        _state = STATE.MOVING_CAMERA_TO_GAME;
                    }
                    else if (_selectMainMenu)
                    {
                        ResetEvents();
                        _game.StopGame();
                        _menuManager.Hide();
                        Time.timeScale = 1;
                        ShowAd();
                        // Once the ad is done, BackToReturnState puts the tracker and vehicle back
                        // at the track start and flies the camera to the main menu.
                        _returnState = STATE.MOVING_CAMERA_TO_MAIN_MENU;
                        _state = STATE.SHOWING_MAIN_MENU_AD;
                    }
                    else if (_showLanguageMenu)
                    {
                        ResetEvents();
                        _returnState = STATE.SHOWING_PAUSE_MENU;
                        _menuManager.Show(MenuID.LANGUAGE_MENU, true);
                        _state = STATE.SHOWING_LANGUAGE_MENU;
                    }
                    else if (_removeAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        _purchaseDone = false;
                        _adRemover.Buy();
                        _returnState = STATE.SHOWING_PAUSE_MENU;
                        _state = STATE.BUYING_AD_REMOVER;
                    }
                    else if (_delayAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        ShowRewardedAd();
                        _returnState = STATE.SHOWING_PAUSE_MENU;
                        _state = STATE.SHOWING_REWARDED_AD;
                    }
                    else if (_showAchievements)
                    {
                        ResetEvents();
                        ShowAchievements(STATE.SHOWING_PAUSE_MENU);
                    }
                    else if (_showLeaderboard)
                    {
                        ResetEvents();
                        ShowLeaderboards(STATE.SHOWING_PAUSE_MENU);
                    }
                break;
                case (STATE.SHOWING_LEVEL_COMPLETE):
                    // NEXT_LEVEL is the only way out of the level-complete screen.
                    if (_continue)
                    {
                        _continue = false;
                        ResetEvents();
                        _game.NextLevel();
                        _menuManager.Show(MenuID.IN_GAME_MENU, true);
                        _state = STATE.SHOWING_GAME;
                    }

                break;
                case (STATE.SHOWING_GAME_OVER):
                    // The deadline was set when the game ended. After it, the ad plays, and the
                    // game-over menu follows through _returnState.
                    if (_currentTime >= _timeToContinue)
                    {
                        ShowAd();
                        _returnState = STATE.SHOWING_GAME_OVER_MENU;
                        _state = STATE.SHOWING_GAME_OVER_AD;
                    }
                break;
                case (STATE.SHOWING_MAIN_MENU_AD):
                    if (_adDone)
                    {
                        _adDone = false;
                        BackToReturnState();
                    }
                break;
                case (STATE.SHOWING_GAME_OVER_AD):
                    // High score and achievements are reported only after the ad has finished,
                    // using the index of the track just played.
                    if (_adDone)
                    {
                        _adDone = false;
                        _game.CheckAndReportHighScore(_trackManager.CurrentTrackIndex);
                        _game.ReportAchievements();
                        BackToReturnState();
                    }
                break;
                case (STATE.BUYING_AD_REMOVER):
                    // PurchaseDoneHandler marks the data dirty on success, so SaveIfDirty writes
                    // the AdsRemoved change here.
                    if (_purchaseDone)
                    {
                        _purchaseDone = false;
                        PersistenceManager<PersistentData>.SaveIfDirty(true);
                        ResetEvents();
                        BackToReturnState();
                    }
                break;
                case (STATE.RESTORING_PURCHASES):
                    _adRemover.RestorePurchases();
                    _purchaseDone = true; // just assume the purchase (of the ad remover) is done when the buying state is entered.
                    _state = STATE.BUYING_AD_REMOVER;
                break;
                case (STATE.SHOWING_REWARDED_AD):
                    // An ad that never showed, failed or had no model to unlock just goes back to
                    // _returnState. In every case the data is saved once the ad is done.
                    if (_adDone)
                    {
                        ResetEvents();
                        if (_rewardedAdSuccess && _vehicle.LockedModels() > 0)
                        {
                            FirebaseAnalytics.LogEvent("unlock_vehicle_by_ad");
                            // The 50 blocks are added before the unlock, and the unlocked model
                            // becomes the selected vehicle.
                            PersistenceManager<PersistentData>.AddBlocks(50);
                            PersistenceManager<PersistentData>.Data.SelectedVehicleIndex = _vehicle.UnlockRandomModel();
                            // The unlock screen always returns to the main menu. Started from the
                            // pause or game-over menu, it first stops that game and goes back the
                            // way their Main menu buttons do, so the next game starts fresh.
                            if (_returnState != STATE.SHOWING_MAIN_MENU)
                            {
                                _game.StopGame();
                                Time.timeScale = 1;
                                _returnState = STATE.MOVING_CAMERA_TO_MAIN_MENU;
                            }
                            // The saved time scale is read after the game was stopped. For
                            // example, coming from the pause menu (time scale 0), the value stored
                            // is 1, so closing the unlock screen resumes at normal speed.
                            _resumeTimeScale = Time.timeScale;
                            Time.timeScale = 0;
                            _unlockMenu.ShowModel(PersistenceManager<PersistentData>.Data.SelectedVehicleIndex);
                            _menuManager.Show(MenuID.UNLOCKING_VEHICLE_MENU, true);
                            _state = STATE.UNLOCKING_NEW_VEHICLE;
                        }
                        else
                        {
                            BackToReturnState();
                        }
                        PersistenceManager<PersistentData>.Save(true);
                    }
                break;
                // Retry restarts on the same track. Main Menu goes straight there without an ad,
                // putting the tracker and vehicle back at the track start the same way
                // BackToReturnState does.
                case (STATE.SHOWING_GAME_OVER_MENU):
                    if (_retry)
                    {
                        ResetEvents();
                        _game.StopGame();
                        Time.timeScale = 1;
                        _menuManager.Hide();
                        if (_mover != null)
                        {
                            _cameraArrived = false;
                            _mover.SetTarget(0);
                            _mover.GoToTarget();
                        }
                        else
                        {
                            _cameraArrived = true;
                        }
                        _state = STATE.MOVING_CAMERA_TO_GAME;
                    }
                    else if (_selectMainMenu)
                    {
                        ResetEvents();
                        _game.StopGame();
                        _tracker.transform.position = _trackManager.TrackerPos.position;
                        _tracker.transform.rotation = _trackManager.TrackerPos.rotation;
                        _vehicle.transform.position = _trackManager.StartPos.position;
                        _vehicle.transform.rotation = _trackManager.StartPos.rotation;
                        _menuManager.Hide();
                        Time.timeScale = 1;
                        if (_mover != null)
                        {
                            _cameraArrived = false;
                            _mover.SetTarget(1);
                            _mover.GoToTarget();
                        }
                        else
                        {
                            _cameraArrived = true;
                        }
                        _state = STATE.MOVING_CAMERA_TO_MAIN_MENU;
                    }
                    else if (_delayAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        ShowRewardedAd();
                        _returnState = STATE.SHOWING_GAME_OVER_MENU;
                        _state = STATE.SHOWING_REWARDED_AD;
                    }
                    else if (_removeAds)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        _purchaseDone = false;
                        _adRemover.Buy();
                        _returnState = STATE.SHOWING_GAME_OVER_MENU;
                        _state = STATE.BUYING_AD_REMOVER;
                    }
                    else if (_showAchievements)
                    {
                        ResetEvents();
                        ShowAchievements(STATE.SHOWING_GAME_OVER_MENU);
                    }
                    else if (_showLeaderboard)
                    {
                        ResetEvents();
                        ShowLeaderboards(STATE.SHOWING_GAME_OVER_MENU);
                    }
                break;
                // Back or Escape cancels. YES sets _quit, and the app quits in the next frame.
                case (STATE.SHOWING_EXIT_CONFIRM):
                    if (_back || Input.GetKeyDown(KeyCode.Escape))
                    {
                        ResetEvents();
                        _menuManager.Show(MenuID.MAIN_MENU, true);
                        _state = STATE.SHOWING_MAIN_MENU;
                    }
                    else if (_quit)
                    {
                        ResetEvents();
                        _menuManager.Hide();
                        _state = STATE.QUITTING;
                    }
                    break;
                case (STATE.QUITTING):
                    // After Application.Quit the state becomes LIMBO_OUT, which has no case, so
                    // later frames do nothing.
                    Application.Quit();
                    _state = STATE.LIMBO_OUT;
                    break;
            }
        }

        /// <summary>
        /// Only raises a flag. The startup itself runs in the next Update while the state is still
        /// LIMBO_IN, and calls made later have no effect.
        /// </summary>
        public void Go()
        {
            _go = true;
        }

        /// <summary>
        /// Shows the menu that matches _returnState and then switches to it. For
        /// MOVING_CAMERA_TO_MAIN_MENU, no menu is shown: the tracker and vehicle go back to the
        /// track start and the camera move begins. Any other return state is switched to without
        /// touching the menus.
        /// </summary>
        private void BackToReturnState()
        {
            switch (_returnState)
            {
                case (STATE.SHOWING_MAIN_MENU):
                    _menuManager.Show(MenuID.MAIN_MENU, true);
                break;
                case (STATE.SHOWING_PAUSE_MENU):
                    _menuManager.Show(MenuID.PAUSE_MENU, true);
                break;
                case (STATE.SHOWING_GAME_OVER_MENU):
                    _menuManager.Show(MenuID.GAME_OVER_MENU, true);
                break;
                case (STATE.MOVING_CAMERA_TO_MAIN_MENU):
                    _tracker.transform.position = _trackManager.TrackerPos.position;
                    _tracker.transform.rotation = _trackManager.TrackerPos.rotation;
                    _vehicle.transform.position = _trackManager.StartPos.position;
                    _vehicle.transform.rotation = _trackManager.StartPos.rotation;
                    if (_mover != null)
                    {
                        _cameraArrived = false;
                        _mover.SetTarget(1);
                        _mover.GoToTarget();
                    }
                    else
                    {
                        _cameraArrived = true;
                    }
                    break;
                case (STATE.SHOWING_GAME):
                    _menuManager.Show(MenuID.IN_GAME_MENU, true);
                break;
            }
            _state = _returnState;
        }

        /// <summary>
        /// _adDone starts true and is cleared only when an ad really starts. No ad plays when ads
        /// were removed, during the delay window, or when none is ready. For example, with an ad
        /// done at 100 s the window lasts until 580 s, so a game over at 300 s shows none.
        /// </summary>
        private void ShowAd()
        {
            _adDone = true;
            if (!_adRemover.NoAds() && _currentTime >= _timeToStopDelayingAd && _adManager.IsNonRewardedReady())
            {
                _adDone = false;
                _adManager.ShowNonRewarded();
            }
        }

        /// <summary>
        /// Ignores both the ad-remover and the delay window. When no rewarded ad is ready, the ad
        /// counts as done with no success, so the caller just goes back.
        /// </summary>
        private void ShowRewardedAd()
        {
            _adDone = true;
            _rewardedAdSuccess = false;
            if (_adManager.IsRewardedReady())
            {
                _adDone = false;
                _adManager.ShowRewarded();
            }
        }

        /// <summary>
        /// When already signed in, the leaderboards open in place and the state does not change.
        /// Otherwise the menu hides and a login runs first, after which AUTHENTICATING opens them
        /// and goes back to returnState.
        /// </summary>
        private void ShowLeaderboards(STATE returnState)
        {
            if (ScoreReporter.IsAuthenticated())
            {
                ScoreReporter.ShowLeaderboards();
            }
            else
            {
                _menuManager.Hide();
                _returnState = returnState;
                _showLeaderboardsAfterAuthenticating = true;
                _state = STATE.STARTING_AUTHENTICATION;
            }
        }

        /// <summary>
        /// Works the same way as ShowLeaderboards but for achievements, with its own
        /// after-authenticating flag.
        /// </summary>
        private void ShowAchievements(STATE returnState)
        {
            if (ScoreReporter.IsAuthenticated())
            {
                ScoreReporter.ShowAchievements();
            }
            else
            {
                _menuManager.Hide();
                _returnState = returnState;
                _showAchievementsAfterAuthenticating = true;
                _state = STATE.STARTING_AUTHENTICATION;
            }
        }

        /// <summary>
        /// The success argument is ignored. Every call restarts the 480 s window from the current
        /// unscaled time, clamped at zero like _currentTime.
        /// </summary>
        private void AdDoneHandler(bool success)
        {
            _adDone = true;
            float time = Time.unscaledTime;
            if (time < 0)
            {
                time = 0;
            }
            _timeToStopDelayingAd = time + _adDelayTime;
        }

        /// <summary>
        /// Only a successful rewarded ad sets _rewardedAdSuccess and calls DelayAds. It does not
        /// change _timeToStopDelayingAd.
        /// </summary>
        private void RewardedAdDoneHandler(bool success)
        {
            _adDone = true;
            if (success)
            {
                _rewardedAdSuccess = true;
                _adRemover.DelayAds();
            }
        }

        /// <summary>
        /// The int id is cast to MenuButtons and mostly turned into flags for Update. Some buttons
        /// act at once instead, for example adding blocks, the game's weapon actions, setting the
        /// language or opening the privacy page. Any id without a case is ignored.
        /// </summary>
        private void MainMenuHandler(int id)
        {
            switch ((MenuButtons)id)
            {
                case (MenuButtons.START_GAME):
                    _startGame = true;
                    break;
                case (MenuButtons.START_FREE_ROAM):
                    _startFreeRoam = true;
                    break;
                case (MenuButtons.PAUSE):
                    _pause = true;
                    break;
                case (MenuButtons.TEST_COINS):
                    PersistenceManager<PersistentData>.AddBlocks(50);
                    break;
                case (MenuButtons.BACK):
                    _back = true;
                    break;
                case (MenuButtons.MAIN_MENU):
                    _selectMainMenu = true;
                    break;
                case (MenuButtons.RETRY):
                    _retry = true;
                    break;
                case (MenuButtons.YES):
                    _quit = true;
                    break;
                case (MenuButtons.LANGUAGE):
                    _showLanguageMenu = true;
                    break;
                case (MenuButtons.DELAY_ADS):
                    _delayAds = true;
                    break;
                case (MenuButtons.REMOVE_ADS):
                    _removeAds = true;
                    break;
                case (MenuButtons.SHOW_ACHIEVEMENTS):
                    _showAchievements = true;
                    break;
                case (MenuButtons.SHOW_LEADERBOARDS):
                    _showLeaderboard = true;
                    break;
                case (MenuButtons.LOGOUT):
                    _logout = true;
                    break;
                case (MenuButtons.NEXT_LEVEL):
                    _continue = true;
                    break;
                case (MenuButtons.NEXT_VEHICLE):
                    _nextVehicle = true;
                    break;
                case (MenuButtons.PREV_VEHICLE):
                    _prevVehicle = true;
                    break;
                // Track buttons map to zero-based indices: track 1 is 0, track 2 is 1 and track 3
                // is 2.
                case (MenuButtons.SELECT_TRACK_1):
                    _trackIndex = 0;
                    _levelSelected = true;
                    break;
                case (MenuButtons.SELECT_TRACK_2):
                    _trackIndex = 1;
                    _levelSelected = true;
                    break;
                case (MenuButtons.SELECT_TRACK_3):
                    _trackIndex = 2;
                    _levelSelected = true;
                    break;
                case (MenuButtons.TEST_MACHINE_GUN):
                    _game.FireMachineGun();
                break;
                case (MenuButtons.TEST_BLADES):
                    _game.ActivateBlades();
                break;
                case (MenuButtons.TEST_RAPTORS):
                    _game.ActivateRaptors();
                break;
                case (MenuButtons.RESTORE_PURCHASES):
                        _restorePurchases = true;
                    break;
                case (MenuButtons.ENGLISH):
                    // Each language button also sets _back, so one press both sets the language
                    // and closes whichever language menu is open.
                    Texts.CurrentLanguage = LANGUAGE.ENGLISH;
                    _back = true;
                    break;
                case (MenuButtons.RUSSIAN):
                    Texts.CurrentLanguage = LANGUAGE.RUSSIAN;
                    _back = true;
                    break;
                case (MenuButtons.SPANISH):
                    Texts.CurrentLanguage = LANGUAGE.SPANISH;
                    _back = true;
                    break;
                case (MenuButtons.FRENCH):
                    Texts.CurrentLanguage = LANGUAGE.FRENCH;
                    _back = true;
                    break;
                case (MenuButtons.GERMAN):
                    Texts.CurrentLanguage = LANGUAGE.GERMAN;
                    _back = true;
                    break;
                case (MenuButtons.DUTCH):
                    Texts.CurrentLanguage = LANGUAGE.DUTCH;
                    _back = true;
                    break;
                case (MenuButtons.ITALIAN):
                    Texts.CurrentLanguage = LANGUAGE.ITALIAN;
                    _back = true;
                    break;
                case (MenuButtons.CHINESE):
                    Texts.CurrentLanguage = LANGUAGE.CHINESE;
                    _back = true;
                    break;
                case (MenuButtons.PORTUGUESE):
                    Texts.CurrentLanguage = LANGUAGE.PORTUGUESE;
                    _back = true;
                    break;
                case (MenuButtons.PRIVACY_POLICIES):
                    Application.OpenURL("http://www.studio-games.example/privacy/privacy.html");
                    break;
            }
        }

        private void CameraArrivedHandler()
        {
            _cameraArrived = true;
        }

        /// <summary>
        /// AdsRemoved is set only on success and saved later by BUYING_AD_REMOVER. The done flag is
        /// set either way, so a failed or cancelled buy still goes back to _returnState.
        /// </summary>
        private void PurchaseDoneHandler(bool success)
        {
            if (success)
            {
                PersistenceManager<PersistentData>.Data.AdsRemoved = true;
                PersistenceManager<PersistentData>.SetDirty();
            }
            _purchaseDone = true;
        }

        /// <summary>
        /// The result is ignored. A failed login still counts as done, so neither authentication
        /// state can wait forever.
        /// </summary>
        private void AuthenticationHandler(bool success)
        {
            _authenticationDone = true;
        }

        /// <summary>
        /// ContextMenu adds this as an entry on the component's menu in the Unity editor. It wipes
        /// every PlayerPrefs key, including the stored free-roam high score.
        /// </summary>
        [ContextMenu("Delete PlayerPrefs")]
        private void DeletePlayerPrefs()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
