/*
 * A pooled projectile moved by its owner through ManualUpdate instead of its own Update. Fire
 * places it at a root's position and rotation and starts its lifespan. While flying it moves
 * forward along its own axis at Speed, and it hides itself when the lifespan ends, when its
 * trigger fires, or on Kill.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float LifeSpan;
    public float Speed;

    private float _timeToDie;
    [SerializeField]
    private OnTrigger _trigger;

    private STATE _state;

    /// <summary>
    /// Each call adds another handler to the trigger, and the projectile starts hidden and idle.
    /// </summary>
    public void Init()
    {
        if (_trigger != null)
        {
            _trigger.OnEnter += TriggerHandler;
        }
        gameObject.SetActive(false);
        _state = STATE.IDLE;
    }

    public void ManualUpdate(float time, float deltaTime)
    {
        switch (_state)
        {
            case STATE.IDLE:
                break;

            case STATE.FLYING:
            {
                // Example: fired at t = 2 with LifeSpan 1.5, it flies until the time passes 3.5.
                if (time > _timeToDie)
                {
                    gameObject.SetActive(false);
                    _state = STATE.IDLE;
                }
                else
                {
                    transform.Translate(Vector3.forward * Speed * deltaTime, Space.Self);
                }
            }
            break;
        }
    }

    public void Fire(float time, Transform root)
    {
        _state = STATE.FLYING;
        transform.position = root.position;
        transform.rotation = root.rotation;
        _timeToDie = time + LifeSpan;
        gameObject.SetActive(true);
    }

    public void Kill()
    {
        gameObject.SetActive(false);
        _state = STATE.IDLE;
    }

    private void TriggerHandler(Collider other)
    {
        gameObject.SetActive(false);
        _state = STATE.IDLE;
    }

    #region RATATOUILLES___________
    private enum STATE
    {
        IDLE,
        FLYING,
    }
    #endregion RATATOUILLES________
} // class Projectile
