/*
 * Keeps a square grid of blood intensities for one surface and copies it into the renderer
 * material's "_Blood" array. Hits reported by the OnCollision component set a cell to 1. Direct
 * hits apply at once, while trigger hits wait in a ten-slot queue until ManualUpdate applies them.
 * Darken dries wet cells toward a floor, and UpdateMaterial uploads the grid. The static scratch
 * fields are shared by all tiles.
 */
using UnityEngine;

public class BloodWorldTile : MonoBehaviour
{
    [SerializeField] private int _tilesPerLine = 30;
    [SerializeField] private float _tileSize = 10;
    [SerializeField] private Renderer _renderer;
    [SerializeField] private float _drySpeed = 0.003f;

    [SerializeField] private float _darkenThreshold = 0.1f;

    [SerializeField] private float _darkenCap = 0.15f;

    private float[] _blood;

    private int _total;

    private float _tileRadius;

    [SerializeField]
    private OnCollision _collider;

    private Vector3[] _hitQueue = { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero};

    private int _hitQueueSize = 10;

    private int _hitQueueTail = -1;

    static int __index;

    static float __blood;

    static float __dryAmount;

    static Vector3 __local;

    // Use this for initialization
    void Start()
    {
        _total = _tilesPerLine * _tilesPerLine;

        _blood = new float[_total];

        for (__index = 0; __index < _total; __index++)
        {
            _blood[__index] = 0;
        }

        _renderer.material.SetFloatArray("_Blood", _blood);
        _renderer.material.SetInt("_bloodWidth", _tilesPerLine);
        _renderer.material.SetInt("_bloodHeight", _tilesPerLine);
        // Cell size comes from the renderer's x scale and replaces the serialized value. For
        // example, a scale of 30 with 30 cells per line gives 1-unit cells and a half-width of 15.
        _tileSize = _renderer.transform.localScale.x / _tilesPerLine;
        _tileRadius = (_tilesPerLine * _tileSize) / 2;

        _collider.OnHit += OnHit;
        _collider.OnTriggerHit += QueueHit;
    }

    public void Darken()
    {
        //Pre-calculate by how much the blood will dry
        __dryAmount = Time.deltaTime * _drySpeed;

        for(__index = 0; __index < _total; __index++)
        {
            __blood = _blood[__index];

            // Cells at or below the threshold, including fresh zeros, are left alone. Wetter cells
            // lose deltaTime times speed but never drop below the cap, so a 1 dries to 0.15 and
            // stays there.
            if(__blood > _darkenThreshold)
            {
                __blood -= __dryAmount;

                if (__blood <= _darkenCap)
                {
                    __blood = _darkenCap;
                }

                _blood[__index] = __blood;
            }
        }
    }

    public void ManualUpdate()
    {
        int i = 0;

        //This is manually run by the manager before rendering updates
        if (_hitQueueTail >= 0)
        {
            for (i = 0; i <= _hitQueueTail; i++)
            {
                var hit = _hitQueue[i];
                SplatWorld(hit.x, hit.y, hit.z);
            }

            _hitQueueTail = -1;
        }
    }

    private void SplatWorld(float WorldX, float WorldY, float WorldZ)
    {
        __local = this.transform.InverseTransformPoint(WorldX, WorldY, WorldZ);
        // Adding the half-width moves the origin from the centre to a corner, so local x of -15
        // becomes 0 and lands in column 0.
        float x = __local.x + _tileRadius;
        float z = __local.z + _tileRadius;

        int X = (int)(x / _tileSize);
        int Y = (int)(z / _tileSize);
        // Points off the grid are ignored, and local z selects the row.
        if(X >= 0 && X < _tilesPerLine)
        {
            if(Y >= 0 && Y < _tilesPerLine)
            {
                __index = X + Y * _tilesPerLine;

                _blood[__index] = 1;
            }
        }
    }

    public void SplatMap(int x, int y)
    {
        // No bounds check is made here, so x and y must each lie from 0 to tilesPerLine minus 1.
        int index = x + y * _tilesPerLine;

        _blood[index] = 1;
    }

    public void UpdateMaterial()
    {
        _renderer.material.SetFloatArray("_Blood", _blood);
    }

    private void OnHit(float x, float y, float z)
    {
        SplatWorld(x, y, z);
    }

    private void QueueHit(Vector3 pos)
    {
        //Queue the hit for the next frame

        if (_hitQueueTail < _hitQueueSize - 1)
        {
            _hitQueueTail++;
            _hitQueue[_hitQueueTail] = pos;
        }
    }

    [ContextMenu("SetCollider")]
    private void GetCollider()
    {
        _collider = GetComponentInChildren<OnCollision>();
    }


}
