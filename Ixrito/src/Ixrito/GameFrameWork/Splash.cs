/*
 * Runs a splash intro. It waits in LIMBO until Go is called, then loads persisted data and
 * activates the root. Each following frame it scrolls a tile texture, moves the logo from z 20
 * toward z -12 along a sine-eased height curve, and rolls the camera. When Stop is called it
 * disables the camera and stays DONE. Go and Stop only set flags that Update reads on its next
 * frame. Start must run before scrolling, because it caches the material and the distances the
 * motion uses.
 */
using UnityEngine;
using Ixrito.Persistence;

namespace Ixrito.GameFrameWork
{
	public class Splash : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private	int				_layer;
		[SerializeField]
		private	GameObject		_root;

		/// <summary>
		/// The x coordinate stays 0; y and z are reset in Start and recomputed on every scrolling
		/// frame.
		/// </summary>
		private Vector3			_logoPos = new Vector3(0, 34, 20f);
		private	float			_logoStartY = 34f, _logoStartZ = 20f;
		/// <summary>
		/// Only _logoEndZ gets -12; _logoEndY keeps its default of 0, so the logo travels the full
		/// start height of 34.
		/// </summary>
		private	float			_logoEndY, _logoEndZ	= -12f;
		private	float			_logoSpeed = 20f;
		/// <summary>
		/// Roll angle in degrees, starting at 22 and falling by _rotationSpeed (30 per second)
		/// until it passes -22, which takes about 1.5 seconds.
		/// </summary>
		private	float			_cameraRotation = 22f;
		private	float			_rotationSpeed = 30f;
		private	float			_logoDistY, _logoDistZ, _angle;
		[SerializeField]
		private	MeshRenderer	_tileRenderer;
		[SerializeField]
		private	Transform		_logo;
		[SerializeField]
		private	Transform		_camera;
		private	Material		_material;
		private	Vector2			_scrollOffset;
		private bool			_go;
		private bool			_stop;
		private STATE			_state;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Run from the inspector context menu: puts this object and all its children on _layer,
		/// and makes the splash camera render only that layer.
		/// </summary>
		[ContextMenu("SET LAYER")]
		private void SetLayer()
		{
			int i, length;
			Transform[] children = GetComponentsInChildren<Transform>();
			if (children != null)
			{
				length = children.Length;
				for (i = 0; i <  length; i++)
				{
					children[i].gameObject.layer = _layer;
				}
			}

			// 1 << _layer sets only that layer's bit; layer 8 gives 256.
			_camera.GetComponent<Camera>().cullingMask = 1 << _layer;
		}

		private void Start()
		{
			// sharedMaterial is changed in place, so the scroll offset affects every renderer that
			// uses this material.
			_material		= _tileRenderer.sharedMaterial;
			_scrollOffset	= Vector2.zero;
			_logoPos.y		= _logoStartY;
			_logoPos.z		= _logoStartZ;
			// With the defaults, _logoDistY is 34 - 0 = 34 and _logoDistZ is 20 - (-12) = 32. That
			// makes _angle (PI/2)/32, so the full z travel spans a quarter sine period.
			_logoDistY		= _logoStartY - _logoEndY;
			_logoDistZ		= _logoStartZ - _logoEndZ;
			_angle			= (Mathf.PI/2)/_logoDistZ;
		}

		private void Update()
		{
			float sin, deltaTime;
			deltaTime = Time.deltaTime;
			// A negative frame time would run the motion backwards, so it is clamped to 0.
			if (deltaTime < 0)
			{
				deltaTime = 0;
			}
			switch(_state)
			{
			case STATE.LIMBO:
				if (_go == true)
				{
					_go = false;

					// Persisted data is loaded on the first frame after Go, before the root is
					// shown.
					Persistence.PersistenceManager<PersistentData>.Load();

					_root.SetActive(true);
					_state = STATE.SCROLLING;
				}

				break;
			case STATE.SCROLLING:
				if (_stop == true)
				{
					_stop = false;
					_camera.gameObject.SetActive(false);
					_state = STATE.DONE;
				}
				else
				{
					// The texture scrolls at 5 UV units per second.
					_scrollOffset.y -= deltaTime * 5f;
					_material.mainTextureOffset = _scrollOffset;

					// Trace: at z 20 the sine is 0 and y is 34. At z 4, halfway, y is (1 -
					// sin(PI/4)) * 34, about 10. At z -12, y is 0. Because y is computed before z
					// moves, it lags by one frame.
					sin = Mathf.Sin((_logoStartZ - _logoPos.z) * _angle);
					_logoPos.y = (1 - sin) * _logoDistY;
					// z stops once it reaches -12 or lower, and may pass it by up to one frame's
					// step.
					if (_logoPos.z > _logoEndZ)
					{
						_logoPos.z -= deltaTime * _logoSpeed;
					}
					_logo.position = _logoPos;

					// The roll likewise stops after crossing -22, possibly passing it by one step.
					if (_cameraRotation > -22f)
					{
						_cameraRotation -= deltaTime * _rotationSpeed;
					}
					_camera.rotation = Quaternion.Euler(0f, 0f, _cameraRotation);
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Read only in LIMBO, so calling it after the intro has started has no effect.
		/// </summary>
		public void Go()
		{
			_go = true;
		}

		/// <summary>
		/// Read only while SCROLLING; a Stop made earlier stays pending and ends the intro on the
		/// first scrolling frame.
		/// </summary>
		public void Stop()
		{
			_stop = true;
		}
		#endregion

		#region ENUMS /////////////////////////////////////////////////////////////////////////////
		private enum STATE
		{
			LIMBO,
			SCROLLING,
			DONE
		}
		#endregion
	}
}
