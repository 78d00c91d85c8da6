/*
 * Creates the render textures for all child blood blitters and drives them each frame. Start
 * builds one shared darken texture plus one texture per blitter, each Resolution square,
 * point-filtered and without mips. It assigns each blitter its target before calling Init. Update
 * then calls ManualUpdate on every blitter and calls Darken about once a second.
 */
using UnityEngine;

namespace Ixrito.PixelBlood
{
    public class BloodBlitterManager : MonoBehaviour
    {
        /// <summary>
        /// Start replaces this with the blitter count, so Update never uses the initial 64.
        /// </summary>
        int _total = 64;

        [SerializeField]
        BloodBlitter[] _blitters;
        RenderTexture[] _textures;

        RenderTexture _darkenTemp;

        public int Resolution = 128;

        float _timeToDarken = 0f;

        [ContextMenu("Get Blitters")]
        void GetBlitters()
        {
            _blitters = GetComponentsInChildren<BloodBlitter>();
        }

        void Start()
        {
            _darkenTemp = new
                    RenderTexture(
                            Resolution,
                            Resolution,
                            0,
                            RenderTextureFormat.ARGB32,
                            RenderTextureReadWrite.sRGB
                            );

            _darkenTemp.name = "DarkenTemp";
            _darkenTemp.filterMode = FilterMode.Point;
            _darkenTemp.autoGenerateMips = false;
            _darkenTemp.useMipMap = false;


            _total = _blitters.Length;
            _textures = new RenderTexture[_total];

            for (var i = 0; i < _total; i++)
            {
                _textures[i] = new
                                RenderTexture(
                                        Resolution,
                                        Resolution,
                                        0,
                                        RenderTextureFormat.ARGB32,
                                        RenderTextureReadWrite.sRGB
                                        );

                _textures[i].name = "BlitTarget" + i.ToString("D3");
                _textures[i].filterMode = FilterMode.Point;
                _textures[i].autoGenerateMips = false;
                _textures[i].useMipMap = false;

                _blitters[i]._target = _textures[i];
                // Resolution doubles as splats per line, so one splat covers one texel.
                _blitters[i].Init(_darkenTemp, Resolution);
            }
        }

        void Update()
        {
            bool needToDarken = false;

            // _timeToDarken starts at 0, so the first frame with elapsed time above zero darkens.
            // The next darken comes at least one second later.
            if (Time.timeSinceLevelLoad > _timeToDarken)
            {
                _timeToDarken = Time.timeSinceLevelLoad + 1.0f;
                needToDarken = true;
            }

            for (var i = 0; i < _total; i++)
            {
                // Darken follows ManualUpdate, so splats added this frame are darkened too.
                _blitters[i].ManualUpdate();
                if (needToDarken)
                    _blitters[i].Darken();
            }
        }
    }
}
