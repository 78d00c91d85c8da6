using UnityEngine;

namespace Ixrito.Core
{
	/// <summary>
	/// Plays the game's sound effects by number: each number is an AudioSource in _sounds. The
	/// last SoundManager to wake up serves the static calls.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private	AudioSource[]			_sounds;

		private	static	SoundManager	_instance;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		private void Awake()
		{
			_instance = this;
		}

		/// <summary>
		/// restart starts the sound again from its beginning even while it plays; otherwise a
		/// sound still playing is left to finish and this call is dropped.
		/// </summary>
		public static void PlaySound(int sound, bool restart = true)
		{
			AudioSource source = _instance._sounds[sound];

			if (restart || !source.isPlaying)
			{
				source.Play();
			}
		}

		public static void PlaySound(SOUND sound, bool restart)
		{
			PlaySound((int)sound, restart);
		}
		#endregion

		#region ENUMS ////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Named sounds; the numbers left out are played by number (2 tick, 3 countdown, 4 to 9
		/// splats, 13 time bonus, 14 and 15 hits, 16 chain, 18 go, 19 chain lost, 20 power-up,
		/// 22 mine laid).
		/// </summary>
		public enum SOUND
		{
			TRANSITION				= 0,
			OVERFLOW				= 1,
			EXPLOSION_MINE_MOTHER	= 21
		}
		#endregion
	}
}
