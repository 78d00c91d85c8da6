/*
 * Gives each translatable UI string an id. The ids run from 0 to 43 with no gaps, so an id can act
 * as a zero-based index, and NONE = -1 falls outside that range.
 */
namespace Ixrito.Language
{
    public enum TEXT_ID
    {
        NONE = -1,
        LOADING = 0,
        START = 1,
        BACK = 2,
        PAUSE = 3,
        RESUME = 4,
        RESTART = 5,
        MAIN_MENU = 6,
        OPTIONS = 7,
        LANGUAGE = 8,
        EXIT_CONFIRM = 9,
        YES = 10,
        NO = 11,
        GAME_OVER = 12,
        LEADERBOARDS = 13,
        ACHIEVEMENTS = 14,
        REMOVE_ADS = 15,
        REMOVE_ADS_24H = 16,
        LOGOUT = 17,
        TITLE = 18,
        HEALTH = 19,
        SCORE = 20,
        HISCORE = 21,
        LIVES = 22,
        TIME_LEFT = 23,
        ZOMBIES_KILLED = 24,
        COMBO = 25,
        MOST_ZOMBIES_KILLED = 26,
        EXTENDED_TIME = 27,
        X5_COMBO = 28,
        X10_COMBO = 29,
        X15_COMBO = 30,
        START_FREEROAM = 31,
        LEVEL = 32,
        BUY = 33,
        COINS = 34,
        NEW_VEHICLE = 35,
        CONTINUE = 36,
        FREE_VEHICLE = 37,
        TIME_PLAYED = 38,
        POWER_UP_BLADES = 39,
        POWER_UP_GUN = 40,
        POWER_UP_RAPTORS = 41,
        POWER_UP_MINES = 42,
        RESTORE_PURCHASES = 43,
        /// <summary>
        /// Takes the value 44 implicitly, one past the last id, so it equals the number of strings;
        /// this holds only while the ids above stay contiguous and end just before it.
        /// </summary>
        TOTAL_STRINGS,
    }
}
