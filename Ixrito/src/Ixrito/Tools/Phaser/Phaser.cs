using System;
using UnityEngine;

namespace Ixrito.Tools.Phaser
{
	/// <summary>
	/// A set of slow sine waves, one per period, raised every frame through OnPhase as values in
	/// -1..1.
	/// </summary>
	public class Phaser : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Seconds for one full cycle of each phase; different periods keep the phases drifting
		/// apart.
		/// </summary>
		[SerializeField]
		private	float[]			_periods		= new float[] { 7f, 11f, 13f };

		public	Action<float[]>	OnPhase;

		private	float[]			_phases;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		private void Update()
		{
			int i, length;
			float time = Time.time;

			length = _periods.Length;
			if (_phases == null)
			{
				_phases = new float[length];
			}

			for (i = 0; i < length; i++)
			{
				_phases[i] = Mathf.Sin(2f * Mathf.PI * time / _periods[i]);
			}

			if (OnPhase != null)
			{
				OnPhase(_phases);
			}
		}
		#endregion
	}
}
