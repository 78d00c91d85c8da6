using UnityEngine;

/// <summary>
/// This class holds common code which switches a material to another temporarily or
/// for a long period of time. 
/// </summary>
public class MaterialSwitcher : MonoBehaviour
{
    [SerializeField]
    private Material _originalMaterial;
    [SerializeField]
    private Material _blinkMaterial;
    [SerializeField]
    private Renderer[] _renderers;

    /// <summary>
    /// Each blink lasts 0.1 seconds.
    /// </summary>
    private float _blinkTime = 0.1f;
    private float _timeToStopBlinking;

    private enum STATE
    {
        IDLE,
        BLINKING
    }

    private STATE _state;
    private bool _blink;

    private void Update()
    {
        float now = Time.time;
        if (now < 0)
        {
            now = 0;
        }

        switch (_state)
        {
            case STATE.IDLE:
                if (_blink)
                {
                    _blink = false;
                    _timeToStopBlinking = now + _blinkTime;
                    SetMaterial(_blinkMaterial);
                    _state = STATE.BLINKING;
                }
                break;
            case STATE.BLINKING:
                // A Blink() call made while already blinking is kept and runs once this blink
                // ends.
                if (now >= _timeToStopBlinking)
                {
                    ResetMaterial();
                    _state = STATE.IDLE;
                }
                break;
        }
    }

    /// <summary>
    /// At the next update, switches to the blink material briefly and then back to the original.
    /// </summary>
    public void Blink()
    {
        _blink = true;
    }

    /// <summary>
    /// Sets all materials back to original material.
    /// </summary>
    private void ResetMaterial()
    {
        int Size = _renderers.Length;
        for (int Index = 0; Index < Size; ++Index)
        {
            _renderers[Index].sharedMaterial = _originalMaterial;
        }
    }


    /// <summary>
    /// Sets all materials to the one specified.
    /// </summary>
    /// <param name="material">The material to apply to all renderers.</param>
    public void SetMaterial(Material material)
    {
        // Assumes at least one renderer; it reads element 0 without checking.
        int Size = _renderers.Length;
        // Takes the current material as the original unless it is already the target, so blinking
        // twice does not record the blink material as the original.
        if (_renderers[0].sharedMaterial != material)
        {
            _originalMaterial = _renderers[0].sharedMaterial;
        }

        for (int Index = 0; Index < Size; ++Index)
        {
            _renderers[Index].sharedMaterial = material;
        }
    }

    [ContextMenu("Get Renderers")]
    private void GetRenderers()
    {
        _renderers = GetComponentsInChildren<Renderer>();
    }
}
