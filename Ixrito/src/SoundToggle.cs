using UnityEngine;

/// <summary>
/// The sound button's action: switches all sound off, or back on, through the listener volume.
/// </summary>
public class SoundToggle : MonoBehaviour
{
	#region METHODS //////////////////////////////////////////////////////////////////////////////
	public void Toggle()
	{
		if (AudioListener.volume > 0f)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			AudioListener.volume = 1f;
		}
	}
	#endregion
}
