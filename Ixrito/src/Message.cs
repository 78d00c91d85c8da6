using UnityEngine;

/// <summary>
/// This class holds the common code used by any UI element which briefly displays a message.
/// This class only displays one message at a time. To display more message, use a class
/// which manages a pool of these class instances.
/// </summary>
public class Message : MonoBehaviour
{
    [SerializeField]
    private GameObject _container;
    public float ShowTime = 1;
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private TextMesh _shadow;
    [SerializeField]
    private UIMover _mover;

    private enum STATE
    {
        HIDDEN,
        SHOWN
    }

    private STATE _state;

    private bool _show;
    private float _timeToHide;

    private void Update()
    {
        float now = Time.time;
        if (now < 0)
        {
            now = 0;
        }

        switch (_state)
        {
            case STATE.HIDDEN:
                if (_show)
                {
                    _show = false;
                    Show();
                    _state = STATE.SHOWN;
                }
                break;
            case STATE.SHOWN:
                // A new request while the message is shown restarts the hide timer instead of
                // stacking messages.
                if (_show)
                {
                    _show = false;
                    Show();
                }
                else
                {
                    if (now >= _timeToHide)
                    {
                        _container.SetActive(false);
                        _state = STATE.HIDDEN;
                    }
                }
                break;
        }
    }

    private void Show()
    {
        float now = Time.time;
        if (now < 0)
        {
            now = 0;
        }
        _timeToHide = now + ShowTime;
        _container.SetActive(true);
        _mover.Go();
    }

    /// <summary>
    /// This displays the given message to the associated text mesh.
    /// </summary>
    /// <param name="text">The message to display.</param>
    public void ShowMessage(string text)
    {
        if (_text != null)
        {
            _text.text = text;
        }
        if (_shadow != null)
        {
            _shadow.text = text;
        }
        _show = true;
    }

}
