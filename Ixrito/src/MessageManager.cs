/*
 * Routes a message chosen by enum, together with its text, to the matching entry of a serialized
 * Message array. The context-menu entries send sample messages from the editor.
 */
using UnityEngine;


public class MessageManager : MonoBehaviour
{
	public enum MESSAGE
	{
		COMBO_5X,
		COMBO_10X,
		COMBO_15X,
		EXTENDED_TIME,
		POWERUP_BLADES,
		POWERUP_GUN,
		POWERUP_RAPTORS,
		POWERUP_MINES,
	};


	[SerializeField]private Message[]		_messages;


	private void Update()
	{
	}


	public void ShowMessage(MESSAGE message, string text)
	{
		// The enum value is used directly as the array index, so the inspector array must list its
		// entries in enum order and cover every value that is shown.
		_messages[(int)message].ShowMessage(text);
	}

	[ContextMenu("ShowMessage1")]
	private void ShowMessage1()
	{
		ShowMessage(MESSAGE.COMBO_5X, "15");
	}
	[ContextMenu("ShowMessage2")]
	private void ShowMessage2()
	{
		ShowMessage(MESSAGE.COMBO_10X, "15");
	}
	[ContextMenu("ShowMessage3")]
	private void ShowMessage3()
	{
		ShowMessage(MESSAGE.COMBO_15X, "15");
	}
	[ContextMenu("ShowMessage4")]
	private void ShowMessage4()
	{
		ShowMessage(MESSAGE.EXTENDED_TIME, "15");
	}
	[ContextMenu("ShowMessage5")]
	private void ShowMessage5()
	{
		ShowMessage(MESSAGE.POWERUP_BLADES, string.Empty);
	}
	[ContextMenu("ShowMessage6")]
	private void ShowMessage6()
	{
		ShowMessage(MESSAGE.POWERUP_GUN, string.Empty);
	}
	[ContextMenu("ShowMessage7")]
	private void ShowMessage7()
	{
		ShowMessage(MESSAGE.POWERUP_RAPTORS, string.Empty);
	}
}
