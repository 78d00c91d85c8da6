/*
 * Toggles a set of blade objects on for a timed power-up and drives its countdown bar. Activate
 * and Stop only raise flags, and Update consumes them once per frame through a three-state
 * machine, so a request takes effect on the next frame. Each activation made while the blades are
 * already active extends the remaining time.
 */
using UnityEngine;


namespace BloodDrift
{
	public class Blades : PowerUp
	{
		enum STATE
		{
			LIMBO=0,
			INACTIVE,
			ACTIVE,
		};


		[SerializeField]private GameObject[]		_blades;

		[SerializeField]private PowerUpUI			_ui;

		private STATE								_state;

		private float								_timeToDeactivate;
		private bool								_activate;
		private bool								_stop;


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
				// The zero state runs on the first frame: it clears any flags raised before it and
				// hides every blade.
				case STATE.LIMBO:
					_activate	=false;
					_stop		=false;
					ActivateBlades(false);
					_state		=STATE.INACTIVE;
					break;


				case STATE.INACTIVE:
				{
					if(_stop)
					{
						_stop	=false;
						_activate=false;
						_ui.gameObject.SetActive(false);
					}
					else if(_activate)
					{
						_activate			=false;

						ActivateBlades(true);
						_timeToDeactivate	=_time+ActiveTime;
						_totalTime			=ActiveTime;
						_ui.SetBar(_timeToDeactivate-_time, _totalTime);
						_ui.gameObject.SetActive(true);
						_state				=STATE.ACTIVE;
					}
				}
				break;

				case STATE.ACTIVE:
					if(_activate)
					{
						_activate			=false;
						// Example: ActiveTime 10 started at time 3 ends at 13, and another
						// Activate at time 5 pushes the end to 23 with a bar total of 20.
						_totalTime			+=ActiveTime;
						_timeToDeactivate	+=ActiveTime;
					}

					// Stop leaves _stop set, so on the next frame the INACTIVE branch clears it
					// and hides the bar again.
					if((_time>=_timeToDeactivate) || (_stop))
					{
						ActivateBlades(false);
						_ui.gameObject.SetActive(false);
						_state				=STATE.INACTIVE;
					}
					else
					{
						_ui.SetBar(_timeToDeactivate-_time, _totalTime);
					}
					break;
			}
		}

		private void ActivateBlades(bool activate)
		{
			int i;
			int total;

			total=_blades.Length;
			for(i=0; i<total; i++)
			{
				_blades[i].SetActive(activate);
			}
		}

		public void Activate()
		{
			_activate=true;
		}

		public void Activate(PowerUpSettings settings)
		{
			ActiveTime	=settings.ActiveTime;
			_activate	=true;
		}

		public void Stop()
		{
			_stop=true;
		}
	}
}
