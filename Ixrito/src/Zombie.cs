/*
 * Pooled enemy that wanders a navmesh until something enters its trigger, then plays hit effects
 * and is removed. Update runs a state machine: LIMBO until Go, IDLE while walking, DYING for a
 * short delay, DEAD while waiting, then RECYCLE_ME with Recycle raised for the pool to collect.
 * Trigger contact and Go only set flags that Update picks up on the next frame. ResetObject puts
 * the object back in LIMBO with its ragdoll and agent off.
 */
using UnityEngine;
using UnityEngine.AI;
using Ixrito.Core;
using Ixrito.ResourceManagement;

public class Zombie : Ixrito.ResourceManagement.PoolObject
{
    /// <summary>
    /// Static and shared by all zombies; it must be set before any hit, since the hit step reads
    /// its rotation.
    /// </summary>
    public static Vehicle VehicleRef;

    [SerializeField]
    private GameObject _ragDoll;
    [SerializeField]
    private ParticleSystem _blood;
    [SerializeField]
    private ParticleSystem _confetti;
    [SerializeField]
    private ParticleSystem _bodyParts;
    [SerializeField]
    private NavMeshAgent _agent;
    [SerializeField]
    private MaterialSwitcher _blinker;

    public SpawnAreaManager Destinations;

    /// <summary>
    /// Set by OnTriggerEnter in any state but only acted on in IDLE; ResetObject clears it.
    /// </summary>
    private bool _hit;
    public bool Recycle;

    private bool _go;
    
    /// <summary>
    /// Shared sound indices that cycle across all zombies: splat runs 4 to 9 and hit runs 14 to 15,
    /// wrapping back to the minimum.
    /// </summary>
    private static int _splatEffect = 4;
    private static int _splatEffectMin = 4;
    private static int _splatEffectMax = 9;

    private static int _hitEffect = 14;
    private static int _hitEffectMin = 14;
    private static int _hitEffectMax = 15;

    /// <summary>
    /// Seconds from hit to hiding the ragdoll, and from then to raising Recycle.
    /// </summary>
    private const float TIME_TO_DIE = 0.1f;
    private const float TIME_TO_DISPOSE = 5f;

    private enum STATE { LIMBO, IDLE, DYING, DEAD, RECYCLE_ME }
    private STATE _state;

    private float _timeToGetRecycled;
    private float _timeToDisappear;
    private Vector3 _target = Vector3.zero;

    public System.Action<Vector3> OnHit;

    public bool ShowOnMiniMap;
    
    private void Update()
    {
        float time = Time.time;
        // Keeps the time used for the deadlines from going below zero.
        if (time < 0.0f)
        {
            time = 0.0f;
        }
        switch (_state)
        {
            case STATE.LIMBO:
                if(_go)
                {
                    _go = false;
                    _ragDoll.SetActive(true);
                    _agent.enabled = true;
                    _state = STATE.IDLE;
                }
                break;
            case STATE.IDLE:
                if(_hit)
                {
                    _hit = false;
                    // Android plays the confetti effect and other platforms play blood; both face
                    // the vehicle's yaw.
                    if(Application.platform == RuntimePlatform.Android)
                    {
                        // yellow confetti     
                        _confetti.transform.rotation = Quaternion.Euler(0.0f, VehicleRef.transform.rotation.eulerAngles.y, 0.0f);
                        _confetti.Play();
                    }
                    else
                    {
                        // bloody
                        _blood.transform.rotation = Quaternion.Euler(0.0f, VehicleRef.transform.rotation.eulerAngles.y, 0.0f);
                        _blood.Play();
                    }
                    _bodyParts.transform.rotation = Quaternion.Euler(0.0f, VehicleRef.transform.rotation.eulerAngles.y, 0.0f);
                    _bodyParts.Play();

                    if (OnHit != null)
                    {
                        OnHit(transform.position);
                    }
                    
                    SoundManager.PlaySound(_splatEffect);
                    SoundManager.PlaySound(_hitEffect);

                    // Example: after playing splat 9 the index becomes 10, which is above the
                    // maximum, so it wraps to 4.
                    _splatEffect++;
                    if(_splatEffect > _splatEffectMax)
                    {
                        _splatEffect = _splatEffectMin;
                    }

                    _hitEffect++;
                    if(_hitEffect > _hitEffectMax)
                    {
                        _hitEffect = _hitEffectMin;
                    }

                    // The agent stops and the zombie leaves the minimap as soon as it is hit.
                    _agent.enabled = false;
                    ShowOnMiniMap = false;
                    // With a hit at time 12.0, the ragdoll is hidden on the first frame after
                    // 12.1.
                    _timeToDisappear = time + TIME_TO_DIE;
                    _state = STATE.DYING;
                }
                else
                {
                    // When the agent has reached its destination, within 0.01, a new random point
                    // is picked; without Destinations it stays where it stopped.
                    if(_agent.enabled && _agent.remainingDistance < 0.01f && Destinations != null)
                    {
                        Destinations.GetRandomPoint(ref _target);
                        _agent.destination = _target;
                    }
                }
                break;
            case STATE.DYING:
                if(time > _timeToDisappear)
                {
                    _ragDoll.SetActive(false);
                    // Recycle is raised once 5 seconds have passed since the ragdoll was hidden.
                    _timeToGetRecycled = time + TIME_TO_DISPOSE;
                    _state = STATE.DEAD;
                }
                break;
            case STATE.DEAD:
                if(time >= _timeToGetRecycled)
                {
                    Recycle = true;
                    _state = STATE.RECYCLE_ME;
                }
                break;
            // Final state; only ResetObject leaves it.
            case STATE.RECYCLE_ME:
                break;
        }        
    }

    /// <summary>
    /// Any collider entering the trigger counts as a hit and starts the blink, whatever the current
    /// state.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        _blinker.Blink();
        _hit = true;
    }

    /// <summary>
    /// Clears every flag and hides the body, so a reused object starts idle and waits for Go.
    /// </summary>
    public override void ResetObject()
    {
        _state = STATE.LIMBO;
        _go = false;
        _hit = false;
        Recycle = false;
        _ragDoll.SetActive(false);
        _agent.enabled = false;
        ShowOnMiniMap = false;
    }

    /// <summary>
    /// Only raises a flag; activation happens on the next Update while in LIMBO.
    /// </summary>
    public override void Go()
    {
        _go = true;
    }
}
