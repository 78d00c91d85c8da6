using System;
using UnityEngine;

namespace Ixrito.Tools.Motion
{
	/// <summary>
	/// Moves its object from where it is to the pose of the chosen target in _moveTime seconds of
	/// unscaled time, easing in and out, then raises OnArrived.
	/// </summary>
	public class Mover : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private	Transform[]		_targets;
		[SerializeField]
		private	float			_moveTime		= 1.5f;

		public	Action			OnArrived;

		private	int				_targetIndex;
		private	bool			_go;
		private	float			_elapsed;
		private	Vector3			_startPos;
		private	Quaternion		_startRotation;
		private	STATE			_state;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		public void SetTarget(int targetIndex)
		{
			_targetIndex = targetIndex;
		}

		/// <summary>
		/// Takes effect in the next Update; a new request while moving starts over from the
		/// current pose.
		/// </summary>
		public void GoToTarget()
		{
			_go = true;
		}

		private void Update()
		{
			if (_go)
			{
				_go				= false;
				_elapsed		= 0f;
				_startPos		= transform.position;
				_startRotation	= transform.rotation;
				_state			= STATE.MOVING;
			}

			if (_state == STATE.MOVING)
			{
				float t;
				Transform target = _targets[_targetIndex];

				_elapsed += Time.unscaledDeltaTime;
				t = _elapsed / _moveTime;
				if (t > 1f)
				{
					t = 1f;
				}
				// Smoothstep: slow at both ends, e.g. half the time gives half the way.
				t = t * t * (3f - 2f * t);

				transform.position = Vector3.Lerp(_startPos, target.position, t);
				transform.rotation = Quaternion.Slerp(_startRotation, target.rotation, t);

				if (_elapsed >= _moveTime)
				{
					_state = STATE.IDLE;
					if (OnArrived != null)
					{
						OnArrived();
					}
				}
			}
		}
		#endregion

		#region ENUMS ////////////////////////////////////////////////////////////////////////////
		private enum STATE
		{
			IDLE,
			MOVING
		}
		#endregion
	}
}
