using UnityEngine;
using System;

namespace Ixrito.Language
{
    /// <summary>
    /// Holds every on-screen text, size, font index and line spacing in static tables, filled once
    /// from the JSON collection and shared by every instance, and indexed first by TEXT_ID value
    /// and then by LANGUAGE value.
    /// </summary>
    public class Texts : MonoBehaviour
    {
        //IMPORTANT distinct keys are used to store language/live setting values in prefs, DO NOT change these key strings at risk of overriding the player's setting
        //constants
        private const string LANGUAGE_KEY = "SW_LANG";//the key used to store languages in prefs, if it changes it will overwrite any user's setting
        private const string LANGUAGE_SET_KEY = "SW_LANG_SET";//the key used to store whether the user has ever set the language

        public Font[] Fonts;
        private static Font[] _fonts;

        public static bool[] SupportedLanguages;

        /// <summary>
        /// raised when the language changes
        /// </summary>
        public static Action OnLanguageChanged;

        private static string[][] _strings;
        private static float[][] _size;
        private static int[][] _font;
        private static float[][] _linespace;

        private static LANGUAGE _currentLanguage = LANGUAGE.NONE;

        /// <summary>
        /// Find the appropriate starting language from the system language
        /// English is the default supported language
        /// </summary>
        public static LANGUAGE SysLang
        {
            get
            {
                //default
                LANGUAGE sysLanguage = LANGUAGE.ENGLISH;

                //check for system language to supported language
                switch (Application.systemLanguage)
                {                   
                    //see https://docs.unity3d.com/ScriptReference/SystemLanguage.html
                    case SystemLanguage.Dutch:
                        // The null check lets SysLang be read before the texts are loaded; in that
                        // case every system language resolves to English.
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.DUTCH])
                        {
                            sysLanguage = LANGUAGE.DUTCH;
                        }
                        break;
                    case SystemLanguage.French:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.FRENCH])
                        {
                            sysLanguage = LANGUAGE.FRENCH;
                        }
                        break;
                    case SystemLanguage.German:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.GERMAN])
                        {
                            sysLanguage = LANGUAGE.GERMAN;
                        }
                        break;
                    case SystemLanguage.Italian:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.ITALIAN])
                        {
                            sysLanguage = LANGUAGE.ITALIAN;
                        }
                        break;
                    case SystemLanguage.Russian:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.RUSSIAN])
                        {
                            sysLanguage = LANGUAGE.RUSSIAN;
                        }
                        break;
                    case SystemLanguage.Spanish:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.SPANISH])
                        {
                            sysLanguage = LANGUAGE.SPANISH;
                        }
                        break;                    
                    case SystemLanguage.Chinese:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.CHINESE])
                        {
                            sysLanguage = LANGUAGE.CHINESE;
                        }
                        break;
                    case SystemLanguage.Portuguese:
                        if (SupportedLanguages != null && SupportedLanguages[(int)LANGUAGE.PORTUGUESE])
                        {
                            sysLanguage = LANGUAGE.PORTUGUESE;
                        }
                        break;
                    // Any system language without a case here gets English, whether or not the
                    // JSON marks English as supported.
                    default:
                        sysLanguage = LANGUAGE.ENGLISH;
                        break;
                }

                return sysLanguage;
            }
        }

        /// <summary>
        /// accessor for the current language used for localizing texts
        /// note that language state is lazy-loaded from prefs only when this getter is requested with none assigned
        /// clients can still declaratively override with a setter (which will also save the new language to prefs)
        /// </summary>
        public static LANGUAGE CurrentLanguage
        {
            get
            {
                //look up language from prefs unless overridden
                if (_currentLanguage == LANGUAGE.NONE)
                {
                    // Reached only while no language is held in memory. A saved choice wins;
                    // otherwise the system-based guess is used and held in memory, but nothing is
                    // written to prefs until the setter runs. If this runs before LoadTexts,
                    // SupportedLanguages is null and the guess falls back to English.
                    _currentLanguage = (LANGUAGE)PlayerPrefs.GetInt(LANGUAGE_KEY, (int)SysLang);
                }
                
                return _currentLanguage;
            }
            set
            {
                //check to ensure that clients are not setting this to the same value they already have which would cause a duplicate update
                //in addition we always set the language if it hasn't been set, it needs to be saved for new users
                if (value != _currentLanguage || LanguageNeverSet)
                {
                    //set current override value and save it
                    _currentLanguage = value;
                    // Both prefs are written before listeners are raised, so a listener that reads
                    // CurrentLanguage or LanguageNeverSet already sees the new state.
                    PlayerPrefs.SetInt(LANGUAGE_KEY, (int)_currentLanguage);
                    //set that the player has set the language
                    PlayerPrefs.SetInt(LANGUAGE_SET_KEY, 1);

                    //anybody listening should be informed
                    if (OnLanguageChanged != null)
                    {
                        // Listeners also fire when a new player confirms the language already in
                        // use, because LanguageNeverSet lets that case through.
                        OnLanguageChanged();
                    }
                }
            }
        }

        /// <summary>
        /// returns whether the language has never been set before by the player, 
        /// this can be a check when trying to advance past the language select screen
        /// </summary>
        public static bool LanguageNeverSet
        {
            get
            {
                // A missing key reads as 0, so a fresh install counts as never set until the
                // setter has run once.
                return PlayerPrefs.GetInt(LANGUAGE_SET_KEY, 0) == 0;
            }
        }

        /// <summary>
        /// No useful purpose in a typical game, but could be used if you support different numbers of languages in different states/levels
        /// </summary>
        public static int SupportedNumberOfLanguages()
        {
            int num = 0;

            // Needs SupportedLanguages to be loaded; it is null until LoadTexts has run.
            for (int i = 0; i < SupportedLanguages.Length; i++)
            {
                if (SupportedLanguages[i])
                    num++;
            }

            return num;
        }

        /// <summary>
        /// Given the system did not give an initial language the game should default to the first supported one (they will already be ordered when reading in JSON)
        /// </summary>
        public static void SetLanguageToFirstSupportedLanguage()
        {
            int i = 0;
            bool globalSettingSet = false;

            // The flag ends the loop after the first supported language, so only the lowest enum
            // value that is supported gets applied.
            for(int count = SupportedLanguages.Length; i < count && !globalSettingSet; i++)
            {
                if(SupportedLanguages[i])
                {
                    // Going through the setter saves the choice and raises OnLanguageChanged, even
                    // if this language was already current, as long as the player never set one.
                    CurrentLanguage = (LANGUAGE)i;
                    globalSettingSet = true;
                }
            }
        }
        /// <summary>
        /// Need an entry point to call loading on start
        /// </summary>
        public void Awake()
        {
            // Fonts are copied before texts load so GetFont can work as soon as the tables exist.
            LoadFonts();

            //this method is also the gateway for loading the JSON and setting up all the read-in and statically defined variables
            if (_linespace == null)
            {
                // The tables are static, so later instances or scene reloads skip reparsing.
                // _linespace serves as the marker because it is assigned together with the other
                // tables.
                LoadTexts();
            }
        }

        #region inspector/debug interaction
        /// <summary>
        /// Runs from the component's context menu in the inspector.
        /// </summary>
        [ContextMenu("RELOAD")]
        private void Reload()
        {
            LoadTexts();

            //anybody listening should be informed
            if(OnLanguageChanged != null)
            {
                // After reloading in the editor, listeners are told so visible texts refresh with
                // the new JSON values without a language change.
                OnLanguageChanged();
            }
        }

        private void LoadFonts()
        {
            //ensure we've got the expected size of the font list
            if (Fonts != null && _fonts == null)
            {
                //ensure our static version of these according to inspector setting length
                int fontLength = Fonts.Length;

                // The first instance with a non-null Fonts array fills the static copy; fonts on
                // later instances are ignored, and the copy stays usable after that component is
                // destroyed.
                _fonts = new Font[fontLength];

                for (int i = 0; i < fontLength; i++)
                {
                    _fonts[i] = Fonts[i];
                }
            }
        }
        #endregion

        private void LoadTexts()
        {    
            //Load the collection
            JsonTexts.TextCollection textCol = JsonTexts.GetTexts();

            if (textCol != null)
            {
                JsonTexts.TextNode textRecord;                
                int textLength = textCol.texts.Length;

                //ensure static so only need to parse json once 
                _strings = new string[(int)TEXT_ID.TOTAL_STRINGS][];
                // There are 44 fixed slots, one per TEXT_ID value. A slot with no JSON record
                // stays null.
                _size = new float[(int)TEXT_ID.TOTAL_STRINGS][];
                _font = new int[(int)TEXT_ID.TOTAL_STRINGS][];
                _linespace = new float[(int)TEXT_ID.TOTAL_STRINGS][];

                //one bool per language check whether the json read-in has it set as supported
                SupportedLanguages = new bool[(int)LANGUAGE.TOTAL_LANGUAGES];
                SupportedLanguages[(int)LANGUAGE.CHINESE] = textCol.supportedLanguages.ch;
                SupportedLanguages[(int)LANGUAGE.GERMAN] = textCol.supportedLanguages.de;
                SupportedLanguages[(int)LANGUAGE.ENGLISH] = textCol.supportedLanguages.en;               
                SupportedLanguages[(int)LANGUAGE.SPANISH] = textCol.supportedLanguages.es;
                SupportedLanguages[(int)LANGUAGE.FRENCH] = textCol.supportedLanguages.fr;
                SupportedLanguages[(int)LANGUAGE.ITALIAN] = textCol.supportedLanguages.it;
                SupportedLanguages[(int)LANGUAGE.DUTCH] = textCol.supportedLanguages.nl;
                SupportedLanguages[(int)LANGUAGE.PORTUGUESE] = textCol.supportedLanguages.prt;              
                SupportedLanguages[(int)LANGUAGE.RUSSIAN] = textCol.supportedLanguages.ru;
     
                for (int i = 0; i < textLength; i++)
                {
                    textRecord = textCol.texts[i];

                    //the iterated value might not match up to the index because there are entries left unused in enum
                    int index = textRecord.id;
                    //make sure the iterated value is in expected range
                    if (index >= 0 && index < _strings.Length)
                    {
                        //allocate arrays to hold the languages for that index
                        _strings[index] = new string[(int)LANGUAGE.TOTAL_LANGUAGES];
                        // Each record gets fresh per-language arrays, so a later record with the
                        // same id replaces an earlier one completely.
                        _size[index] = new float[(int)LANGUAGE.TOTAL_LANGUAGES];
                        _font[index] = new int[(int)LANGUAGE.TOTAL_LANGUAGES];
                        _linespace[index] = new float[(int)LANGUAGE.TOTAL_LANGUAGES];

                        //set the string, size and font values of this index based on the read-in structure
                        _strings[index][(int)LANGUAGE.ENGLISH] = textRecord.text.en;
                        _strings[index][(int)LANGUAGE.RUSSIAN] = textRecord.text.ru;
                        _strings[index][(int)LANGUAGE.SPANISH] = textRecord.text.es;
                        _strings[index][(int)LANGUAGE.FRENCH] = textRecord.text.fr;
                        _strings[index][(int)LANGUAGE.GERMAN] = textRecord.text.de;
                        _strings[index][(int)LANGUAGE.DUTCH] = textRecord.text.nl;
                        _strings[index][(int)LANGUAGE.ITALIAN] = textRecord.text.it;
                        _strings[index][(int)LANGUAGE.CHINESE] = textRecord.text.ch;
                        _strings[index][(int)LANGUAGE.PORTUGUESE] = textRecord.text.prt;

                        _size[index][(int)LANGUAGE.ENGLISH] = textRecord.size.en;
                        _size[index][(int)LANGUAGE.RUSSIAN] = textRecord.size.ru;
                        _size[index][(int)LANGUAGE.SPANISH] = textRecord.size.es;
                        _size[index][(int)LANGUAGE.FRENCH] = textRecord.size.fr;
                        _size[index][(int)LANGUAGE.GERMAN] = textRecord.size.de;
                        _size[index][(int)LANGUAGE.DUTCH] = textRecord.size.nl;
                        _size[index][(int)LANGUAGE.ITALIAN] = textRecord.size.it;
                        _size[index][(int)LANGUAGE.CHINESE] = textRecord.size.ch;
                        _size[index][(int)LANGUAGE.PORTUGUESE] = textRecord.size.prt;

                        _font[index][(int)LANGUAGE.ENGLISH] = textRecord.font.en;
                        _font[index][(int)LANGUAGE.RUSSIAN] = textRecord.font.ru;
                        _font[index][(int)LANGUAGE.SPANISH] = textRecord.font.es;
                        _font[index][(int)LANGUAGE.FRENCH] = textRecord.font.fr;
                        _font[index][(int)LANGUAGE.GERMAN] = textRecord.font.de;
                        _font[index][(int)LANGUAGE.DUTCH] = textRecord.font.nl;
                        _font[index][(int)LANGUAGE.ITALIAN] = textRecord.font.it;
                        _font[index][(int)LANGUAGE.CHINESE] = textRecord.font.ch;
                        _font[index][(int)LANGUAGE.PORTUGUESE] = textRecord.font.prt;

                        _linespace[index][(int)LANGUAGE.ENGLISH] = textRecord.linespacing.en;
                        _linespace[index][(int)LANGUAGE.RUSSIAN] = textRecord.linespacing.ru;
                        _linespace[index][(int)LANGUAGE.SPANISH] = textRecord.linespacing.es;
                        _linespace[index][(int)LANGUAGE.FRENCH] = textRecord.linespacing.fr;
                        _linespace[index][(int)LANGUAGE.GERMAN] = textRecord.linespacing.de;
                        _linespace[index][(int)LANGUAGE.DUTCH] = textRecord.linespacing.nl;
                        _linespace[index][(int)LANGUAGE.ITALIAN] = textRecord.linespacing.it;
                        _linespace[index][(int)LANGUAGE.CHINESE] = textRecord.linespacing.ch;
                        _linespace[index][(int)LANGUAGE.PORTUGUESE] = textRecord.linespacing.prt;
                    }
                }
            }
        }
        
        /// <summary>
        /// Static method to get the font in the current language for a particular TEXT_ID
        /// </summary>
        /// <param name="text">The TEXT_ID of interest</param>
        /// <param name="defaultFont">The font to fall back on if the requested one is null</param>
        /// <returns></returns>
        public static Font GetFont(TEXT_ID text, Font defaultFont)
        {
            Font result = null;
            int index = (int)text;
      
            if(_fonts != null && _font != null && (index >=0 && index < _font.Length))
            {
                // The stored value is a position in the inspector font list; for example, 2 picks
                // the third font assigned on the component.
                result = _fonts[_font[index][(int)CurrentLanguage]];
            }

            // This covers tables that are not loaded, an id out of range, and an empty slot in the
            // font list.
            if(result == null)
            {
                result = defaultFont;
            }

            return result;
        }

        /// <summary>
        /// Static method to get spacing in the current language for a particular TEXT_ID
        /// </summary>
        public static float GetFontSpacing(TEXT_ID text)
        {
            // 1 is the spacing returned when the tables are not loaded yet.
            float result = 1;
            int index = (int)text;

            if (_linespace != null && (index < _linespace.Length))
            {
                result = _linespace[index][(int)CurrentLanguage];
            }

            return result;
        }

        /// <summary>
        /// Static method to get the string in the current language for a particular TEXT_ID
        /// </summary>
        public static string Get(TEXT_ID text)
        {
            //returns string.empty if none passed in
            if (text == TEXT_ID.NONE)
                return string.Empty;

            // NONE is handled above so it never reaches the table lookup.
            return _strings[(int)text][(int)CurrentLanguage];
        }

        /// <summary>
        /// static method get the size for a TEXT_ID in the TEXT currentLanguage
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static float GetSize(TEXT_ID text)
        {
            //returns default 1 scale if none passed in
            if (text == TEXT_ID.NONE)
                return 1.0f;

            // This reads the same slot layout as the strings, [TEXT_ID][LANGUAGE].
            return _size[(int)text][(int)CurrentLanguage];
        }

        /// <summary>
        /// Static method to get the data I most want in the TEXT class
        /// </summary>
        /// <param name="text">The TEXT_ID of interest</param>
        /// <param name="defaultFont">The font to fall back on if the requested one is null</param>
        /// <returns></returns>
        public static Txt GetTxt(TEXT_ID text, Font defaultFont)
        {
            if(text ==  TEXT_ID.NONE)
            {
                // NONE yields null rather than an empty Txt, so callers must check for it.
                return null;
            }
            else
            {
                // Every getter below reads CurrentLanguage, so the first call may load the saved
                // language from prefs and all four values come from that same language.
                Txt txt = new Txt();
                txt.Fnt = GetFont(text, defaultFont);
                txt.LineSpacing = GetFontSpacing(text);
                txt.Size = GetSize(text);
                txt.Text = Get(text);
                return txt;
            }            
        }

        //inspector shortcut methods
        #region language setters
        [ContextMenu("ENGLISH")]
        private void SetEnglish()
        {
            // The setters below run from the inspector context menu and go through the property,
            // so they save to prefs and notify listeners.
            CurrentLanguage = LANGUAGE.ENGLISH;
        }

        [ContextMenu("RUSSIAN")]
        private void SetRussian()
        {
            CurrentLanguage = LANGUAGE.RUSSIAN;
        }

        [ContextMenu("SPANISH")]
        private void SetSpanish()
        {
            CurrentLanguage = LANGUAGE.SPANISH;
        }

        [ContextMenu("FRENCH")]
        private void SetFrench()
        {
            CurrentLanguage = LANGUAGE.FRENCH;
        }

        [ContextMenu("GERMAN")]
        private void SetGerman()
        {
            CurrentLanguage = LANGUAGE.GERMAN;
        }

        [ContextMenu("DUTCH")]
        private void SetDutch()
        {
            CurrentLanguage = LANGUAGE.DUTCH;
        }

        [ContextMenu("ITALIAN")]
        private void SetItalian()
        {
            CurrentLanguage = LANGUAGE.ITALIAN;
        }

        [ContextMenu("CHINESE")]
        private void SetChinese()
        {
            CurrentLanguage = LANGUAGE.CHINESE;
        }

        [ContextMenu("PORTUGUESE")]
        private void SetPortuguese()
        {
            CurrentLanguage = LANGUAGE.PORTUGUESE;
        }
        #endregion
    }
}
