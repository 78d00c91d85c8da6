/*
 * Identifies each menu screen with a fixed value from 0 to 10; unlike the language and text enums,
 * it has no NONE or total entry.
 */
namespace Ixrito.UI.Menu
{
    public enum MenuID
    {
        MAIN_MENU = 0,
        IN_GAME_MENU = 1,
        PAUSE_MENU = 2,
        GAME_OVER = 3,
        GAME_OVER_MENU = 4,
        EXIT_CONFIRM = 5,
        LANGUAGE_MENU = 6,
        LOADING = 7,
        LEVEL_COMPLETE = 8,
        LEVEL_SELECT_MENU = 9,
        UNLOCKING_VEHICLE_MENU = 10,
    }
}
