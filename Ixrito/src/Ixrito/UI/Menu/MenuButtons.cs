/*
 * Identifies menu buttons. General actions take 0 to 25, and the language-select buttons start at
 * 100, so the two groups cannot collide.
 */
namespace Ixrito.UI.Menu
{
    public enum MenuButtons
    {
        START_GAME = 0,
        BACK = 1,
        PAUSE = 2,
        MAIN_MENU = 3,
        RETRY = 4,
        YES = 5,
        SOUND_TOGGLE = 6,
        LANGUAGE = 7,
        DELAY_ADS = 8,
        REMOVE_ADS = 9,
        SHOW_ACHIEVEMENTS = 10,
        SHOW_LEADERBOARDS = 11,
        LOGOUT = 12,
        START_FREE_ROAM = 13,
        NEXT_LEVEL = 14,
        NEXT_VEHICLE = 15,
        PREV_VEHICLE = 16,
        TEST_COINS = 17,
        SELECT_TRACK_1 = 18,
        SELECT_TRACK_2 = 19,
        SELECT_TRACK_3 = 20,
        TEST_MACHINE_GUN = 21,
        TEST_BLADES = 22,
        TEST_RAPTORS = 23,
        RESTORE_PURCHASES = 24,
        PRIVACY_POLICIES = 25,

        #region Language Select
        /// <summary>
        /// Each language button equals the matching LANGUAGE value plus 100, for example ENGLISH is
        /// 100 against 0 and PORTUGUESE is 108 against 8.
        /// </summary>
        ENGLISH = 100,
        RUSSIAN = 101,
        SPANISH = 102,
        FRENCH = 103,
        GERMAN = 104,
        DUTCH = 105,
        ITALIAN = 106,
        CHINESE = 107,
        PORTUGUESE = 108
        #endregion Language Select
    }
}
