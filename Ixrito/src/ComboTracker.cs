using UnityEngine;
using Ixrito.Core;

/// <summary>
/// This class deals with the tallying of hits where the player strikes
/// multiple targets in succession within a short time window such that a special
/// bonus system is activated. The more hits landed during this time, the more
/// the player earns as a bonus.
/// In addition to keeping track of the current chain, a visual system is used to 
/// represent the decaying of time remaining to get the next hit. When a chain of
/// two to four hits is lost, a nudge and a sound cue are presented to the player.
/// </summary>
public class ComboTracker : MonoBehaviour
{
    public int Combo;
    private float _chainTime;
    [SerializeField]
    private float _chainTimeLeft;
    private float _chainResetTime;
    [SerializeField]
    private Transform _comboBarShadow;
    [SerializeField]
    private Transform _comboBar;
    [SerializeField]
    private Nudge _nudge;
    [SerializeField]
    private Shaker _shaker;
    [SerializeField]
    private InGameMenu _gameMenu;
    [SerializeField]
    private STATE _state;
    public float _timeToStopShaking;
    /// <summary>
    /// Scale of the full combo bar; the x value shrinks from 3 toward 0 as the chain window runs
    /// out.
    /// </summary>
    private Vector3 _comboBarScale = new Vector3(3, 0.2f, 1);
    private bool _updateValue;

    public float ChainTime = 2;
    public float MinChainTime = 0.5f;

    private enum STATE
    {
        IDLE,
        DECAYING,
        SHAKING
    }

    private void Update()
    {
        switch (_state)
        {
            case STATE.IDLE:
                if (_updateValue)
                {
                    _updateValue = false;
                    _gameMenu.SetCombo(Combo);
                }
                break;
            case STATE.DECAYING:
                if (_updateValue)
                {
                    _updateValue = false;
                    _gameMenu.SetCombo(Combo);
                }
                break;
            case STATE.SHAKING:
                if (_updateValue)
                {
                    _updateValue = false;
                    _gameMenu.SetCombo(Combo);
                    _state = STATE.IDLE;
                }
                else
                {
                    if (Time.time >= _timeToStopShaking)
                    {
                        _gameMenu.SetCombo(Combo);
                        _state = STATE.IDLE;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reset chain segment to zero.
    /// </summary>
    public void ResetChain()
    {
        Combo = 0;
        _chainTime = 0;
        _chainTimeLeft = _chainTime;
        _chainResetTime = _chainTimeLeft;
        _gameMenu.SetCombo(0);
        _state = STATE.IDLE;
    }

    /// <summary>
    /// Calculate the time lost in the hit chain and reset the chain to zero if necessary.
    /// This function should be called repeatedly by a high frequency loop, such as "Update()"
    /// </summary>
    /// <param name="combo">This returns the chain value.</param>
    /// <returns>Returns true if the chain has been lost, false if still counting.</returns>
    public bool ChainLost( out int combo )
    {
        bool lost;
        lost = false;

        float DeltaTime = Time.deltaTime;
        // A paused or stalled frame counts as at most 0.1 s, so one long frame cannot end a chain
        // at once.
        if (DeltaTime < 0 || DeltaTime > 0.1f )
        {
            DeltaTime = 0.1f;
        }

        _chainTimeLeft -= DeltaTime;
        if (_chainTimeLeft < 0)
        {
            _chainTimeLeft = 0;
        }

        // The bar is only rescaled for chains of two or more; the check on the reset time also
        // keeps the division below from using zero.
        if (_chainResetTime > 0 && Combo > 1)
        {
            // Example: with 1 s left of a 2 s window, x = 3 * 1 / 2 = 1.5, which is half the full
            // width.
            _comboBarScale.x = (3 * _chainTimeLeft) / _chainResetTime;
            _comboBar.localScale = _comboBarScale;
            _comboBarShadow.localScale = _comboBarScale;
        }

        if ((Combo > 0) && (_chainTimeLeft == 0))
        {
            // Only chains of 2 to 4 get the nudge and sound; chains of 5 or more earn a time bonus
            // from the caller instead.
            if ((Combo > 1) && (Combo < 5))
            {
                _nudge.Push(Vector3.left);
                _timeToStopShaking = Time.time + 0.5f;
                SoundManager.PlaySound(19, true);
                _state = STATE.SHAKING;
            }
            else
            {
                _updateValue = true;
                _state = STATE.IDLE;
            }

            combo = Combo;
            Combo = 0;
            // The next window starts at the full ChainTime, although Chain() sets it again on the
            // first hit.
            _chainTime = ChainTime;
            lost = true;
        }
        else
        {
            combo = 0;
        }

        return lost;
    }

    /// <summary>
    /// Increase Combo by one.
    /// </summary>
    public void Chain()
    {
        ++Combo;

        if (Combo > 1)
        {
            SoundManager.PlaySound(16, false);
            // Each extra hit shortens the window by a tenth of the range. Example: ChainTime 2 and
            // MinChainTime 0.5 give 0.15 s less per hit, so it reaches the 0.5 floor after ten
            // steps.
            _chainTime -= (ChainTime - MinChainTime)/10f;
            if (_chainTime < MinChainTime)
            {
                _chainTime = MinChainTime;
            }
        }
        else
        {
            _chainTime = ChainTime;
        }

        _updateValue = true;
        _chainTimeLeft = _chainTime;
        // The reset time keeps the full window so the bar can be scaled against it.
        _chainResetTime = _chainTimeLeft;
    }

}
