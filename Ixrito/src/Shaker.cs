/*
 * Shakes a target transform by an amount driven by a trauma value between 0 and 1. IncreaseTrauma
 * adds to it. Every frame the offset and rotation are recomputed from trauma squared, and then
 * trauma falls linearly; the first frame resets trauma to zero.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
    [SerializeField]
    private float       _traumaHalfLife = 2.0f;

    [SerializeField]
    private Transform   _target;

    [SerializeField]
    private Vector3     _maxTranslation = Vector3.one;
    [SerializeField]
    private Vector3     _maxRotation = Vector3.one;

    [SerializeField]
    private Vector3     _translationDirection = Vector3.one;

    [SerializeField]
    private float       _trauma;
    private float       _shake;

    private STATE _state;

    // CACHE VARS
    private Vector3     _shakeTranslation = Vector3.zero;
    private Vector3     _shakeRotation = Vector3.zero;
    private Vector3     _maxT;

    void Update()
    {
        switch (_state)
        {
            case STATE.LIMBO:
            {
                Initialize();
                _state = STATE.READY;
            }
            break;

            case STATE.READY:
            {
                CalcShake();
                DecreaseTrauma();
            }
            break;
        }
    }
    private void Initialize()
    {
        _trauma = 0.0f;
        _shakeTranslation = Vector3.zero;
        _shakeRotation = Vector3.zero;
    }

    private void CalcShake()
    {
        // Squaring makes small trauma shake little: 0.5 gives 0.25 of the maximum.
        _shake = _trauma * _trauma;

        _maxT = _maxTranslation * _shake;

        _shakeTranslation.x = _maxT.x * Random.Range(-1.0f, 1.0f);
        _shakeTranslation.y = _maxT.y * Random.Range(-1.0f, 1.0f);
        _shakeTranslation.z = _maxT.z * Random.Range(-1.0f, 1.0f);

        // Adds a fixed bias along _translationDirection, so with a direction of 1 each axis ranges
        // from 0 to twice maxT.
        _shakeTranslation.x += _maxT.x * _translationDirection.x;
        _shakeTranslation.y += _maxT.y * _translationDirection.y;
        _shakeTranslation.z += _maxT.z * _translationDirection.z;

        // ROTATION
        _shakeRotation.x = _maxRotation.x * _shake * Random.Range(-1.0f, 1.0f);
        _shakeRotation.y = _maxRotation.y * _shake * Random.Range(-1.0f, 1.0f);
        _shakeRotation.z = _maxRotation.z * _shake * Random.Range(-1.0f, 1.0f);

        // Sets the local pose outright, so at zero trauma the target sits at its local origin with
        // no rotation.
        _target.localPosition = _shakeTranslation;
        _target.localRotation = Quaternion.Euler(_shakeRotation);
    }

    private void DecreaseTrauma()
    {
        float dt = Time.deltaTime;
        // Negative or large frame times become 0.1.
        if (dt < 0) { dt = 0.1f; }
        else if (dt > 0.1f) { dt = 0.1f; }

        _trauma -= dt * _traumaHalfLife;
        if (_trauma < 0.0f)
        {
            _trauma = 0.0f;
        }
    }

    /// <summary>
    /// Clamped to 0 to 1, so a negative amount lowers trauma but never below zero.
    /// </summary>
    public void IncreaseTrauma(float amount, Vector3 direction)
    {
        _trauma += amount;
        if (_trauma > 1.0f)
        {
            _trauma = 1.0f;
        }
        else if (_trauma < 0.0f)
        {
            _trauma = 0.0f;
        }
    }

    #region TESTING___________
    [ContextMenu("TRAUMA 0.1")]
    private void AddTrauma()
    {
        IncreaseTrauma(0.1f, Vector3.one);
    }

    [ContextMenu("TRAUMA 0.5")]
    private void AddTrauma2()
    {
        IncreaseTrauma(0.5f, Vector3.one);
    }
    #endregion TESTING________

    #region RATATOUILLES___________
    private enum STATE
    {
        LIMBO,
        READY,
    }
    #endregion RATATOUILLES________
}
