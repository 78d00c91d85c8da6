/*
 * Slides a UI object onto the screen, holds it, then slides it off, using a four-state machine in
 * Update. Go only raises a flag. The next Update in LIMBO runs Setup, which places the object just
 * outside the viewport on the entry side and works out both speeds. MoveIn, the hold timer and
 * MoveOut then take turns until the object is back in LIMBO. Time can come from the scaled or the
 * unscaled clock, so the animation can keep running while timeScale is 0.
 */
using UnityEngine;

public class UIMover : MonoBehaviour {
    private enum MODE {
        LEFT, RIGHT, TOP, BOTTOM
    }

    [SerializeField]
    private MODE _inMode = MODE.RIGHT;
    [SerializeField]
    private MODE _outMode;

    [SerializeField]
    private Camera _uiCamera;
    [SerializeField]
    private GameObject _objectToMove;
    [SerializeField]
    private SpriteRenderer _anchor;

    /// <summary>
    /// World-space X and Y where the object rests between the two moves. It is compared directly
    /// with transform.position.
    /// </summary>
    [SerializeField]
    private Vector2 _holdPos = Vector2.zero;

    private float _timeToGo;
    [SerializeField]
    private float _holdTime = 1.0f;

    [SerializeField]
    private float _moveInTime = 1.0f;
    [SerializeField]
    private float _moveOutTime = 1.0f;

    /// <summary>
    /// Setup overwrites both speeds from the travel distance and the matching move time, so
    /// inspector values are replaced on every run.
    /// </summary>
    [SerializeField]
    private float _moveInSpeed;
    [SerializeField]
    private float _moveOutSpeed;

    private enum STATE {
        LIMBO, MOVING_IN, HOLDING, MOVING_OUT
    };

    private STATE _state;

    private bool _go;

    [SerializeField]
    private bool _ignoreTimeScale;

    private Vector3 _startPos;
    private Vector3 _endPos;
    private Vector3 _stopPos;

    private float _deltaTime;
    private float _currentTime;

    private void Update() {
        if (_ignoreTimeScale) {
            _deltaTime = Time.unscaledDeltaTime;
            _currentTime = Time.unscaledTime;
        } else {
            _deltaTime = Time.deltaTime;
            _currentTime = Time.time;
        }

        if (_deltaTime < 0.0f) {
            _deltaTime = 0.1f;
        }

        if (_currentTime < 0.0f) {
            _currentTime = 0.0f;
        }

        switch (_state) {
        case STATE.LIMBO:
            if (_go) {
                _go = false;
                Setup();

                _state = STATE.MOVING_IN;
            }
            break;
        case STATE.MOVING_IN:
            if (MoveIn()) {
                // The hold deadline is set when the move in finishes, so the hold time counts from
                // arrival, not from Go.
                _timeToGo = _holdTime + _currentTime;
                _state = STATE.HOLDING;
            }
            break;
        case STATE.HOLDING:
            if (_currentTime >= _timeToGo) {
                _state = STATE.MOVING_OUT;
            }
            break;
        case STATE.MOVING_OUT:
            if (MoveOut()) {
                _state = STATE.LIMBO;
            }
            break;
        }

    }

    private void Setup() {
        Vector3 anchorMin = _uiCamera.WorldToViewportPoint(_anchor.bounds.min);
        Vector3 anchorMax = _uiCamera.WorldToViewportPoint(_anchor.bounds.max);

        // Anchor size in viewport units. It is used to push the start and end points off screen by
        // twice the anchor's width or height.
        float anchorWidth = Mathf.Abs(anchorMax.x - anchorMin.x);
        float anchorHeight = Mathf.Abs(anchorMax.y - anchorMin.y);

        Setup(ref _startPos, _inMode, anchorWidth, anchorHeight, ref _moveInSpeed, _moveInTime);
        Setup(ref _endPos, _outMode, anchorWidth, anchorHeight, ref _moveOutSpeed, _moveOutTime);

        _objectToMove.transform.position = _startPos;
    }

    private void Setup(ref Vector3 pos, MODE mode, float width, float height, ref float speed, float moveTime) {
        Vector3 viewPos = Vector3.zero;

        // A depth of 1 puts the converted point one unit in front of the UI camera.
        viewPos.z = 1.0f;

        switch (mode) {
        case MODE.LEFT:
            viewPos.x = -width * 2.0f;
            break;
        case MODE.RIGHT:
            viewPos.x = 1.0f + width * 2.0f;
            break;
        case MODE.TOP:
            viewPos.y = 1.0f + height * 2.0f;
            break;
        case MODE.BOTTOM:
            viewPos.y = -height * 2.0f;
            break;
        }

        pos = _uiCamera.ViewportToWorldPoint(viewPos);

        if (mode == MODE.LEFT || mode == MODE.RIGHT) {
            // Speed is travel distance divided by move time. Example: hold X 0, start X -12 and
            // moveTime 1.5 give 8 units per second.
            speed = Mathf.Abs((_holdPos.x - pos.x) / moveTime);
            pos.y = _holdPos.y;
        } else {
            speed = Mathf.Abs((_holdPos.y - pos.y) / moveTime);
            pos.x = _holdPos.x;
        }
    }

    private bool MoveIn() {
        bool end = false;

        Vector3 pos = _objectToMove.transform.position;

        switch (_inMode) {
        case MODE.LEFT:
            // Each branch steps toward the hold point and clamps on overshoot, returning true once
            // the object lands exactly there.
            pos.x += (_deltaTime * _moveInSpeed);
            if (pos.x > _holdPos.x) {
                pos.x = _holdPos.x;
                end = true;
            }
            break;
        case MODE.RIGHT:
            pos.x -= (_deltaTime * _moveInSpeed);
            if (pos.x < _holdPos.x) {
                pos.x = _holdPos.x;
                end = true;
            }
            break;
        case MODE.BOTTOM:
            pos.y += (_deltaTime * _moveInSpeed);
            if (pos.y > _holdPos.y) {
                pos.y = _holdPos.y;
                end = true;
            }
            break;
        case MODE.TOP:
            pos.y -= (_deltaTime * _moveInSpeed);
            if (pos.y < _holdPos.y) {
                pos.y = _holdPos.y;
                end = true;
            }
            break;
        }

        _objectToMove.transform.position = pos;

        return end;
    }

    private bool MoveOut() {
        bool end = false;

        Vector3 pos = _objectToMove.transform.position;

        // The exit side follows _outMode, so the object may leave on a different side than it
        // entered. The target is _endPos from Setup.
        switch (_outMode) {
        case MODE.RIGHT:
            pos.x += (_deltaTime * _moveOutSpeed);
            if (pos.x > _endPos.x) {
                pos.x = _endPos.x;
                end = true;
            }
            break;
        case MODE.LEFT:
            pos.x -= (_deltaTime * _moveOutSpeed);
            if (pos.x < _endPos.x) {
                pos.x = _endPos.x;
                end = true;
            }
            break;
        case MODE.TOP:
            pos.y += (_deltaTime * _moveOutSpeed);
            if (pos.y > _endPos.y) {
                pos.y = _endPos.y;
                end = true;
            }
            break;
        case MODE.BOTTOM:
            pos.y -= (_deltaTime * _moveOutSpeed);
            if (pos.y < _endPos.y) {
                pos.y = _endPos.y;
                end = true;
            }
            break;
        }

        _objectToMove.transform.position = pos;

        return end;
    }

    [ContextMenu("GO")]
    public void Go() {
        // A call during a run is not lost: the flag stays set and starts a new run as soon as the
        // state returns to LIMBO.
        _go = true;
    }
}
