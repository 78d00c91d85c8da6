/*
 * Numbers the languages from 0 upward with no gaps; NONE = -1 lies outside that range as the
 * no-language value.
 */
namespace Ixrito.Language
{
    public enum LANGUAGE
    {
        NONE = -1,
        ENGLISH = 0,
        RUSSIAN = 1,
        SPANISH = 2,
        FRENCH = 3,
        GERMAN = 4,
        DUTCH = 5,
        ITALIAN = 6,
        CHINESE = 7,
        PORTUGUESE = 8,
        /// <summary>
        /// Takes the value 9 implicitly, which equals the number of real languages.
        /// </summary>
        TOTAL_LANGUAGES,
    }
}
