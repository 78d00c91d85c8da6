/*
 * Describes the shape of the localization JSON and reads it from the Resources path Language/texts
 * with JsonUtility. Each Lang class holds one field per language code, and a TextNode groups the
 * text, font index, character size and line spacing for one id. LoadTexts stores the result in the
 * instance field, while GetTexts parses the file again and returns a new collection on each call.
 */
using UnityEngine;
using System;

namespace Ixrito.Language
{
    public class JsonTexts
    {
        /// <summary>
        /// Field names are the JSON keys, so renaming a field breaks reading the existing file.
        /// </summary>
        [System.Serializable]
        public class LangBool
        {
            public bool    ch = false;
            public bool    de = false;
            public bool    en = false;
            public bool    es = false;
            public bool    fr = false;
            public bool    it = false;
            public bool    nl = false;
            public bool    prt = false;
            public bool    ru = false;
        }

        [System.Serializable]
        public class LangString
        {
            public string    en = string.Empty;
            public string    ru = string.Empty;
            public string    es = string.Empty;
            public string    fr = string.Empty;
            public string    de = string.Empty;
            public string    nl = string.Empty;
            public string    it = string.Empty;
            public string    ch = string.Empty;
            public string    prt = string.Empty;
        }

        [System.Serializable]
        public class LangInt
        {
            public int    en = 0;
            public int    ru = 0;
            public int    es = 0;
            public int    fr = 0;
            public int    de = 0;
            public int    nl = 0;
            public int    it = 0;
            public int    ch = 0;
            public int    prt = 0;
        }

        /// <summary>
        /// Defaults to 0.1 for each language; the constructor sets all nine languages to one value.
        /// </summary>
        [System.Serializable]
        public class LangFloat
        {
            public float    en = 0.1f;
            public float    ru = 0.1f;
            public float    es = 0.1f;
            public float    fr = 0.1f;
            public float    de = 0.1f;
            public float    nl = 0.1f;
            public float    it = 0.1f;
            public float    ch = 0.1f;
            public float    prt = 0.1f;

            public LangFloat(float value)
            {
                en  = value;
                ru  = value;
                es  = value;
                fr  = value;
                de  = value;
                nl  = value;
                it  = value;
                ch  = value;
                prt = value;
            }
        }

        [System.Serializable]
        public class TextNode
        {
            /// <summary>
            /// Matched against text ids when texts are looked up.
            /// </summary>
            public int        id = 0;
            public LangString text;
            public LangInt    font;
            /// <summary>
            /// Size defaults to 0.1 and line spacing to 1.0 in every language.
            /// </summary>
            public LangFloat  size = new LangFloat(0.1f);
            public LangFloat  linespacing = new LangFloat(1.0f);
        }

        [System.Serializable]
        public class TextCollection
        {
	        public LangBool     supportedLanguages;
            public TextNode[]   texts;
        }

        [SerializeField]
        public TextCollection texts;

        [ContextMenu("RELOAD")]
        public void LoadTexts()
        {
            TextAsset textAsset = null;

            string fileName = "Language/texts";

            textAsset = Resources.Load<TextAsset>(fileName);

            if (textAsset != null)
            {
                texts = JsonUtility.FromJson<TextCollection>(textAsset.text);
            }
        }

        /// <summary>
        /// Returns null when the asset is missing; callers must check before use.
        /// </summary>
        public static TextCollection GetTexts()
        {
            TextAsset textAsset = null;

            string fileName = "Language/texts";

            textAsset = Resources.Load<TextAsset>(fileName);

            TextCollection result = null;
            if (textAsset != null)
            {
                result = JsonUtility.FromJson<TextCollection>(textAsset.text);
            }

            return result;
        }

    }
}
