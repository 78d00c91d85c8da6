/*
 * Runs a mine that, once armed, explodes when anything enters its trigger. On exploding it hides
 * the mine, plays the explosion effect and sound, and grows its sphere collider for a short time
 * before resetting to idle. Arm and ResetMine only set flags that Update reads in a four-state
 * machine. The trigger subscription is made on the first frame.
 */
using UnityEngine;
using Ixrito.Core;


public class Mine : MonoBehaviour
{
	enum STATE
	{
		LIMBO=0,
		IDLE,
		ARMED,
		EXPLODING,
	}


	[SerializeField]private ParticleSystem		_explosion;
	[SerializeField]private GameObject			_mineObject;
	[SerializeField]private SphereCollider		_collider;
	[SerializeField]private OnTrigger			_trigger;

	private STATE								_state;

	private float								_timeToStopExploding;


	private bool								_reset;
	private bool								_explode;
	private bool								_arm;

	private float								_explosionTime						=0.5f;
	private float								_colliderStartRadius				=4.0f;
	private float								_colliderMaxRadius					=16.0f;
	private float								_explosionSpeed;


	private void Update()
	{
		switch(_state)
		{
			case STATE.LIMBO:
				if(_trigger!=null)
				{
					_trigger.OnEnter						+=TriggerHandler;
				}
				Reset();
				_state						=STATE.IDLE;
				break;


			case STATE.IDLE:
				if(_arm)
				{
					_arm					=false;
					_reset					=false;

					_mineObject.SetActive(true);
					_collider.enabled		=true;
					// Clears any trigger entries that arrived while the mine was unarmed, so they
					// cannot set it off.
					_explode				=false;


					_state					=STATE.ARMED;
				}
				break;


			case STATE.ARMED:
				if(_reset)
				{
					_reset					=false;
					Reset();
					_state					=STATE.IDLE;
				}
				else if(_explode)
				{
					_explode=false;
					_mineObject.SetActive(false);
					SoundManager.PlaySound(SoundManager.SOUND.EXPLOSION_MINE_MOTHER, false);
					_explosion.Play();

					// With the defaults the radius grows from 4 to 16 in 0.5 seconds, a speed of
					// 24 units per second.
					_explosionSpeed			=(_colliderMaxRadius-_colliderStartRadius)/_explosionTime;
					_timeToStopExploding	=Time.time+_explosionTime;
					_state					=STATE.EXPLODING;
				}
				break;


			case STATE.EXPLODING:
				if((Time.time>_timeToStopExploding) || (_reset))
				{
					_reset					=false;
					Reset();
					_state					=STATE.IDLE;
				}
				else if(_collider.radius<_colliderMaxRadius)
				{
					_collider.radius		+=Time.deltaTime*_explosionSpeed;
				}
				break;
		}
	}

	private void TriggerHandler(Collider col)
	{
		_explode		=true;
	}

	private void Reset()
	{
		_mineObject.SetActive(false);
		_collider.enabled	=false;
		// Restores the starting radius so the next explosion grows from 4 again.
		_collider.radius	=_colliderStartRadius;
		_explosion.Stop();
	}

	public void ResetMine()
	{
		_reset	=true;
	}

	public void Arm()
	{
		_arm	=true;
	}
}
