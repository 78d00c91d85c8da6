/*
 * Shows a localized string on one or more TextMesh objects, picked by a TEXT_ID. It subscribes to
 * Texts.OnLanguageChanged in Start and unsubscribes in OnDestroy, so each language change rewrites
 * the text, font, size and line spacing. It also copies the font's material onto each mesh
 * renderer so the new font draws with its own texture.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Ixrito.Language
{
    public class MultiLanguageText : MonoBehaviour
    {
        [SerializeField]
        private TEXT_ID _content;

        [SerializeField]
        private TextMesh[] _text;

        /// <summary>
        /// Built lazily from _text, so it has the same length and order.
        /// </summary>
        private MeshRenderer[] _renderer;

        public string PreFix = string.Empty;
        public string PostFix = string.Empty;

        void Start()
        {
            Texts.OnLanguageChanged += SetText;
            
            SetText();
        }
        void OnDestroy()
        {
            Texts.OnLanguageChanged -= SetText;
        }

        /// <summary>
        /// Runs its lookup only once; later calls keep the first cached array.
        /// </summary>
        private void GetRenderers()
        {
            if (_renderer == null && _text != null)
            {
                int count = _text.Length;
                if (count > 0)
                {
                    _renderer = new MeshRenderer[count];

                    for (int i = 0; i < count; i++)
                    {
                        _renderer[i] = _text[i].GetComponent<MeshRenderer>();
                    }
                }
            }
        }
        
        /// <summary>
        /// Replaces the bound id and redraws at once.
        /// </summary>
        public void SetText(TEXT_ID text)
        {
            _content = text;
            SetText();
        }

        [ContextMenu("REFRESH")]
        public void Refresh()
        {
            SetText();
        }

        private void SetText()
        {
            GetRenderers();

            if (_content != TEXT_ID.NONE && _text != null && _text.Length > 0)
            {
                // The first TextMesh's current font is passed to the lookup, and the one result is
                // applied to all meshes.
                Txt txtObj = Texts.GetTxt(_content, _text[0].font);
                for (int i = 0; i < _text.Length; i++)
                {
                    if (txtObj != null)
                    {
                        _text[i].font = txtObj.Fnt;
                        _text[i].characterSize = txtObj.Size;
                        _text[i].lineSpacing = txtObj.LineSpacing;
                        _text[i].text = PreFix + txtObj.Text + PostFix;
                    }
                    if(_renderer != null && _renderer.Length > 0)
                    { 
                        // A TextMesh renders with its renderer's material, so it is set to the new
                        // font's material to match the font.
                        _renderer[i].material = _text[i].font.material;
                    }
                }
            }
            else
            {
                // With id NONE or no meshes bound, the text is cleared instead of looked up.
                for (int i = 0; i < _text.Length; i++)
                {
                    _text[i].text = string.Empty;
                }
            }
        }
    }
}
