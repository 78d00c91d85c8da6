/*
 * Holds one resolved text with the font, character size and line spacing to apply to it.
 */
namespace Ixrito.Language
{
    public class Txt
    {
        public string Text;
        public UnityEngine.Font Fnt;
        public float Size;
        public float LineSpacing;
    }
}
