/*
 * Paints blood splats into a render texture that this tile's renderer displays. Hit positions from
 * the OnBloodCollision event are queued. Each ManualUpdate converts them to texture UV splats,
 * feeds up to eight splats per call to the blit material as rectangles, and blits into _target.
 * Darken and Clear rewrite the same texture. Init must run first, after _target is assigned,
 * because it binds that texture, caches shader IDs and the tile size, and subscribes to hits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixrito.PixelBlood
{
    public class BloodBlitter : MonoBehaviour
    {
        /*
        ------* Just a reminder about procedure: -----
        * Initialize -> Init() (Blitter and Darken Material)
        * Initialize -> OnHit += HitHandler
        * On Frame -> ManualUpdate (processes queued hits and splats)
        * On Frame -> Darken (called externally, BloodBlitterManager)
        */

        [SerializeField]
        Renderer _renderer;
        [SerializeField]
        public RenderTexture _target;
        [SerializeField]
        RenderTexture _darkenTarget;

        [SerializeField]
        Material _mat;
        [SerializeField]
        Material _darkenMaterial;
        [SerializeField]
        Texture _clearTexture;
        [SerializeField]
        OnBloodCollision _collision;

        /*		GEOMETRY 	--	We need to calculate between world and local space our particle's sprite which is fixed in size... */
        int[] _zoneID;
        int _textureID;
        int _colorID;
        float _tileSize;
        float _tileRadius;

        Vector3 _localHit;

        /*		INFO   ---	store splat request.  */
        List<Vector2> _splatEvents = new List<Vector2>(); // UV
        [SerializeField]
        List<Vector3> _hitQueue = new List<Vector3>(); // POSITIONS
        float _splatWidth;


        public void Init(RenderTexture darkenTemp, int splatsPerLine)
        {
            // Splat side length in UV units. The manager passes its texture Resolution here, so
            // with 128 each splat is one texel wide, 1/128.
            _splatWidth = 1.0f / splatsPerLine;

            _renderer.material.SetTexture("_MainTex", _target);

            _darkenTarget = darkenTemp;
            _zoneID = new int[8];

            for (int i = 0; i < 8; i++)
            {
                _zoneID[i] = Shader.PropertyToID("_Zone" + (i + 1));
            }

            _textureID = Shader.PropertyToID("_MainTex");
            _colorID = Shader.PropertyToID("_BloodColor");

            // The tile size comes from the renderer's X scale alone and is used for both axes when
            // hits are mapped to UV.
            _tileSize = _renderer.transform.localScale.x;
            _tileRadius = _tileSize / 2;

            _collision.OnHit += HitHandler;

            Clear();
        }

        public void ManualUpdate()
        {
            int i, j, l, total, remaining;
            Vector3 worldHit;
            Vector2 splat;
            Vector4 center = Vector4.zero;

            //-- hit queue
            total = _hitQueue.Count;
            if (total > 0)
            {
                // Runs exactly the count taken before the loop and always takes the front entry,
                // so the queue drains in arrival order.
                for (j = 0; j < total; j++)
                {
                    worldHit = _hitQueue[0];
                    SplatWorld(worldHit.x, worldHit.y, worldHit.z);
                    _hitQueue.RemoveAt(0);
                }
            }

            //-- splats
            Color bloodColor = Color.black;

            total = _splatEvents.Count;

            if (total > 0)
            {
                l = _zoneID.Length;
                remaining = total;

                // All eight zones are written on every call. Once the splats run out, the later
                // zones keep the last center that was set: with three queued splats, zones four to
                // eight repeat the third. Splats beyond eight wait for later calls.
                for (i = 0; i < l; i++)
                {
                    if (remaining > 0)
                    {
                        remaining--;
                        splat = _splatEvents[0];
                        _splatEvents.RemoveAt(0);

                        center.x = splat.x;
                        center.y = splat.y;

                        // The zone vector holds the minimum corner in x,y and the maximum corner
                        // in z,w. A splat at (0.25, 0.5) with width 1/128 gives (0.25, 0.5,
                        // 0.2578125, 0.5078125).
                        center.z = splat.x + _splatWidth;
                        center.w = splat.y + _splatWidth;
                    }

                    _mat.SetVector(_zoneID[i], center);

                    if (Application.platform != RuntimePlatform.Android)
                    {
                        // Off Android the color is black with red at full, so pure red. On Android
                        // it is sampled at a random point of the shared gradient.
                        bloodColor.r = 1f;
                    }
                    else
                    {
                        bloodColor = BloodBlitterEnabler.BloodColor.Evaluate(UnityEngine.Random.Range(0f, 1f));
                    }
                    _mat.SetColor(_colorID, bloodColor);
                }

                Graphics.Blit(null, _target, _mat);
            }
        }

        public void Darken()
        {
            _darkenMaterial.SetTexture(_textureID, _target);
            // Darkening goes through the shared temp texture and the result is copied back, so the
            // source and destination of each blit stay distinct.
            Graphics.Blit(_target, _darkenTarget, _darkenMaterial);
            Graphics.Blit(_darkenTarget, _target);
        }

        public void Clear()
        {
            Graphics.Blit(_clearTexture, _target);
        }

        //-- Juice
        public void AddRandomSplats()
        {
            float x = 0.5f;
            float y = 0.5f;

            for (int i = 0; i < 8; i++)
            {
                x = UnityEngine.Random.value;
                y = UnityEngine.Random.value;

                _splatEvents.Add(new Vector2(x, y));
            }
        }

        public void Splat(float x, float y)
        {
            _splatEvents.Add(new Vector2(x, y));
        }

        //-- Local Handlers:
        void SplatWorld(float WorldX, float WorldY, float WorldZ)
        {
            _localHit = this.transform.InverseTransformPoint(WorldX, WorldY, WorldZ);
            // The local position is shifted by half the tile and divided by its size. With a tile
            // scale of 2, a local x of 0.5 gives (0.5 + 1) / 2 = 0.75.
            float x = (_localHit.x + _tileRadius) / _tileSize;
            float y = (_localHit.y + _tileRadius) / _tileSize;

            _splatEvents.Add(new Vector2(x, y));
        }

        void HitHandler(Vector3 pos)
        {
            // The hit is only queued here; conversion waits for ManualUpdate.
            _hitQueue.Add(pos);
        }

        #region Debug
        [ContextMenu("GetRenderer")]
        void GetRenderer()
        {
            _renderer = GetComponentInChildren<Renderer>();
        }

        [ContextMenu("DRAW")]
        void DRAW()
        {
            AddRandomSplats();
        }
        #endregion
    }
}
