/*
 * Runs a timed machine-gun power-up that fires pooled projectiles from every barrel at a fixed
 * interval. Fire and Stop only set flags, and Update reads them in a three-state machine. That
 * machine builds the bullet pool on its first frame and advances all pooled bullets while idle or
 * firing, so shots already in flight finish their path. The pool is reused round-robin, and
 * SetBarrels attaches the barrel models to whatever barrel transforms the caller supplies.
 */
using UnityEngine;
using Ixrito.Core;


namespace BloodDrift
{
	public class MachineGun : PowerUp
	{
		enum STATE
		{
			LIMBO=0,
			IDLE,
			FIRING,
		};


		private STATE								_state;

		private bool								_fire;
		private bool								_stop;

		private float								_timeToStopFiring;
		private float								_timeForNextBullet;

		[SerializeField]private Projectile			_bulletPrefab;
		/// <summary>
		/// Every loop over this pool runs up to MaxBullets, so that value is expected to match the
		/// array size built in InitBullets.
		/// </summary>
		[SerializeField]private Projectile[]		_bullets;
		private int									_currentBullet;

		public int									MaxBullets						=10;

		[SerializeField]private Transform[]			_barrels;
		private int									_totalBarrels;

		[SerializeField]private Transform[]			_barrelModels;


		[SerializeField]private PowerUpUI			_ui;

		private float								_time;
		private float								_deltaTime;
		private float								_totalTime;


		private void Update()
		{
			_time		=Time.time;
			_deltaTime	=Time.deltaTime;
			if(_time<0)_time=0;
			if(_deltaTime<0)_deltaTime=0.1f;


			switch(_state)
			{
				case STATE.LIMBO:
					_fire	=false;
					_stop	=false;


					InitBullets();


					if(_barrels!=null)
					{
						_totalBarrels			=_barrels.Length;
					}
					else
					{
						_totalBarrels			=0;
					}


					for(int i=0; i<_barrelModels.Length; i++)
					{
						_barrelModels[i].gameObject.SetActive(false);
					}



					_state					=STATE.IDLE;
					break;

				case STATE.IDLE:
					if(_stop)
					{
						_stop	=false;
						_fire	=false;

						_ui.gameObject.SetActive(false);
						// A Stop raised while firing reaches this branch on the following frame,
						// and this is where live bullets are killed.
						KillBullets();
					}
					else
					{
						UpdateBullets();

						if(_fire)
						{
							_fire				=false;
							_timeToStopFiring	=ActiveTime+_time;

							_totalTime			=ActiveTime;
							// A value of zero makes the first volley go out on the first FIRING
							// frame.
							_timeForNextBullet	=0;


							for(int i=0; i<_barrelModels.Length; i++)
							{
								_barrelModels[i].gameObject.SetActive(true);
							}

							_ui.SetBar(_timeToStopFiring-_time, _totalTime);
							_ui.gameObject.SetActive(true);
							_state				=STATE.FIRING;
						}
					}
					break;


				case STATE.FIRING:
					UpdateBullets();

					if(_fire)
					{
						_fire=false;
						// Each new Fire while firing extends both the end time and the bar total
						// by ActiveTime.
						_timeToStopFiring+=ActiveTime;
						_totalTime+=ActiveTime;
					}

					if(_time>_timeForNextBullet)
					{
						FireBullet();
						_timeForNextBullet	=_time+FireInterval;
					}

					if((_time>_timeToStopFiring) || (_stop))
					{
						for(int i=0; i<_barrelModels.Length; i++)
						{
							_barrelModels[i].gameObject.SetActive(false);
						}
						_ui.gameObject.SetActive(false);
						_state				=STATE.IDLE;
					}
					else
					{
						_ui.SetBar(_timeToStopFiring-_time, _totalTime);
					}
					break;

			}
		}

		private void FireBullet()
		{
			int i;

			// Fires one bullet per barrel per volley and wraps at MaxBullets. With 10 bullets and
			// 3 barrels the fourth volley uses slots 9, 0 and 1, which recycles the oldest shots.
			for(i=0; i<_totalBarrels; i++)
			{
				_bullets[_currentBullet].Fire(_time, _barrels[i]);

				_currentBullet++;
				if(_currentBullet>=MaxBullets)
				{
					_currentBullet=0;
				}
			}
		}

		private void InitBullets()
		{
			Projectile		p;


			_bullets		=new Projectile[MaxBullets];
			for(int i=0; i<MaxBullets; i++)
			{
				p=Instantiate(_bulletPrefab);
				p.Init();
				_bullets[i]	=p;
			}
			_currentBullet	=0;
		}

		private void UpdateBullets()
		{
			for(int i=0; i<MaxBullets; i++)
			{
				_bullets[i].ManualUpdate(_time, _deltaTime);
			}
		}

		private void KillBullets()
		{
			for(int i=0; i<MaxBullets; i++)
			{
				_bullets[i].Kill();
			}
		}


		public void Fire()
		{
			_fire=true;
		}

		public void Stop()
		{
			_stop=true;
		}


		public void SetBarrels(Transform[] barrels)
		{
			_barrels	=barrels;
			if(_barrels!=null)
			{
				_totalBarrels	=_barrels.Length;
			}
			else
			{
				_totalBarrels	=0;
			}

			// Each barrel model is parented to the barrel of the same index and reset to that
			// barrel's origin, so barrels needs at least as many entries as _barrelModels.
			for(int i=0; i<_barrelModels.Length; i++)
			{
				_barrelModels[i].parent=_barrels[i];
				_barrelModels[i].localPosition=Vector3.zero;
				_barrelModels[i].localRotation=Quaternion.identity;
				_barrelModels[i].localScale=Vector3.one;
			}
		}
	}
}
