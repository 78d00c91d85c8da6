/*
 * Shows a short stacked log of messages on a text mesh and its shadow, with the newest on top.
 * Messages are stored oldest first in _messages, up to index _messageTail. Adding a message past
 * MaxMessages drops the oldest. Update removes the oldest one each DisplayTime after the latest
 * add, until the box is empty.
 */
using UnityEngine;


public class MessageBox : MonoBehaviour
{
	[SerializeField]private TextMesh		_textBox;
	[SerializeField]private TextMesh		_textBoxShadow;

	[SerializeField]private string[]		_messages;


	public int				MaxMessages								=10;
	public float			DisplayTime								=3.0f;

	private int				_messageTail							=-1;

	private string			_message								=string.Empty;
	private float			_timeToShift;


	private void Initialize()
	{
		_messages		=new string[MaxMessages];
		for(int i=0; i<MaxMessages; i++)
		{
			_messages[i]=string.Empty;
		}

		_messageTail	=-1;
	}

	private void UpdateList()
	{
		int
			i;


		_message	=string.Empty;
		// Walks from the newest entry down to index 0, so the newest line is printed first.
		for(i=_messageTail; i>=0; i--)
		{
			_message+=_messages[i];
			if(i!=0)_message+='\n';
		}

		_textBox.text		=_message;
		_textBoxShadow.text	=_message;
	}

	private void ShiftList(string newMessage)
	{
		int
			i					=0,
			length				=_messageTail;


		if(length>(MaxMessages-1))
			length				=MaxMessages-1;


		_message				=string.Empty;
		// Moves every entry down one slot, dropping index 0, and rebuilds the text newest first.
		// Example with A, B, C and tail 2: the slots become B, C and the text shows C over B. A
		// new message D then fills slot 2 and goes on top.
		for(i=0; i<length; i++)
		{
			string s		=_messages[i+1];
			_messages[i]	=s;

			if(i==0)
			{
				_message	=s;
			}
			else
			{
				_message	=s+'\n'+_message;
			}
		}

		if(newMessage!=null)
		{
			_messages[_messageTail]	=newMessage;
			_message				=newMessage+'\n'+_message;
		}
		else
		{
			_messageTail--;
		}
		
		_textBox.text		=_message;
		_textBoxShadow.text	=_message;
	}

	private void Update()
	{
		float	time;

		time=Time.time;
		if(time<0)time=0;


		if(_messageTail>=0)
		{
			if(time>=_timeToShift)
			{
				ShiftList(null);
				_timeToShift=time+DisplayTime;
			}
		}
	}


	public void Clear()
	{
		if((_messages==null) || (_messages.Length!=MaxMessages))
		{
			Initialize();
		}

		for(int i=0; i<MaxMessages; i++)
		{
			_messages[i]=string.Empty;
		}
		_messageTail			=-1;

		_message				=string.Empty;

		_textBox.text			=string.Empty;
		_textBoxShadow.text		=string.Empty;
	}

	public void AddMessage(string message)
	{
		float	time;

		time=Time.time;
		if(time<0)time=0;


		if((_messages==null) || (_messages.Length!=MaxMessages))
		{
			Initialize();
		}


		if(_messageTail==(MaxMessages-1))
		{
			ShiftList(message);
		}
		else
		{
			_messageTail++;
			_messages[_messageTail]	=message;
			UpdateList();
		}
		_timeToShift				=time+DisplayTime;
	}


	static int		id					=0;

	[ContextMenu("ADD MESSAGE")]
	private void Add()
	{
		AddMessage("BLA!"+id);
		id++;
	}
}
