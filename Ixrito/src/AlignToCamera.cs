using UnityEngine;

/// <summary>
/// On a 3D-menu button: when the button is hit, its object is turned to face the same way as
/// AlignCamera, which MenuBase hands to each button of a menu that has one.
/// </summary>
public class AlignToCamera : MonoBehaviour
{
	#region MEMBERS //////////////////////////////////////////////////////////////////////////////
	public	Camera	AlignCamera;
	#endregion

	#region METHODS //////////////////////////////////////////////////////////////////////////////
	private void OnMouseUpAsButton()
	{
		if (AlignCamera != null)
		{
			transform.rotation = AlignCamera.transform.rotation;
		}
	}
	#endregion
}
