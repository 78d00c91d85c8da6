/*
 * Jolts a group of transforms away from their rest position and eases them back. Push only records
 * a direction, and Update consumes it on the next frame. From rest, the targets jump straight to
 * the offset point and then ease home. A push during motion retargets from the same rest point and
 * eases outward first. All targets share the rest position read from the first one.
 */
using UnityEngine;


public class Nudge : MonoBehaviour
{
	enum STATE
	{
		LIMBO			=0,
		IDLE,
		MOVING_OUT,
		MOVING_BACK,
	}


	[SerializeField]private Transform[]	_targets;

	private STATE						_state;
	private Vector3						_origin;
	private Vector3						_target								=Vector3.zero;
	private bool						_push;

	public float						DistanceX							=1.0f;
	public float						DistanceY							=1.0f;
	public float						DistanceZ							=1.0f;
	public float						Speed								=1.0f;
	public float						ReturnSpeed							=1.0f;


	private Vector3						_direction;
	private int							_index;
	private int							_total;


	#region DEBUG
	[ContextMenu("NUDGE X")]
	private void Test()
	{
		Push(new Vector3(1,0,0));
	}
	[ContextMenu("NUDGE Y")]
	private void Test2()
	{
		Push(new Vector3(0,1,0));
	}
	[ContextMenu("NUDGE Z")]
	private void Test3()
	{
		Push(new Vector3(0,0,1));
	}
	#endregion


	public void Push(Vector3 direction)
	{
		_push				=true;
		_direction			=direction;
	}

	private void Update()
	{
		float deltaTime;

		deltaTime=Time.deltaTime;
		if(deltaTime<0)deltaTime=0;


		switch(_state)
		{
			case STATE.LIMBO:
				_total=_targets.Length;
				_state=STATE.IDLE;
				break;


			case STATE.IDLE:
			{
				if(_push)
				{
					_push=false;

					// The origin is captured only when starting from rest, so pushes made during
					// motion never shift the rest point.
					_origin=_targets[0].transform.localPosition;
					ChangeState(STATE.MOVING_OUT);


					for(_index=0; _index<_total; _index++)
					{
						_targets[_index].transform.localPosition=_target;
					}
					_state=STATE.MOVING_BACK;
				}
			}
			break;

			case STATE.MOVING_OUT:
			{
				if(_push)
				{
					_push=false;
					ChangeState(STATE.MOVING_OUT);
				}
				else
				{
					for(_index=0; _index<_total; _index++)
					{
						// Each frame, Lerp closes a fraction of the remaining gap equal to Speed
						// times deltaTime; for example, 1 times 0.02 covers 2 percent.
						_targets[_index].transform.localPosition=Vector3.Lerp(_targets[_index].transform.localPosition, _target, Speed*deltaTime);
					}

					if(Vector3.Distance(_targets[0].transform.localPosition, _target)<0.1f)
					{
						ChangeState(STATE.MOVING_BACK);
					}
				}
			}
			break;

			case STATE.MOVING_BACK:
			{
				if(_push)
				{
					_push=false;
					ChangeState(STATE.MOVING_OUT);
				}
				else
				{
					for(_index=0; _index<_total; _index++)
					{
						_targets[_index].transform.localPosition=Vector3.Lerp(_targets[_index].transform.localPosition, _origin, ReturnSpeed*deltaTime);
					}

					if(Vector3.Distance(_targets[0].transform.localPosition, _origin)<0.01f)
					{
						ChangeState(STATE.IDLE);
					}
				}
			}
			break;
		}
	}

	private void ChangeState(STATE newState)
	{
		switch(newState)
		{
			case STATE.IDLE:
				_push	=false;
				for(_index=0; _index<_total; _index++)
				{
					// Snapping to the origin removes the small gap left by the 0.01 stop
					// threshold.
					_targets[_index].transform.localPosition	=_origin;
				}
				break;

			case STATE.MOVING_OUT:
				// Each axis is scaled separately. A direction of (2,0,0) normalizes to (1,0,0), so
				// DistanceX 1 places the target one unit along x from the origin.
				_target.x	=_origin.x+(_direction.normalized.x*DistanceX);
				_target.y	=_origin.y+(_direction.normalized.y*DistanceY);
				_target.z	=_origin.z+(_direction.normalized.z*DistanceZ);
				break;
		}


		_state	=newState;
	}
}
