using UnityEngine;

namespace Ixrito.UI.Other
{
	/// <summary>
	/// Shows the bonus time won, e.g. "+1.50s"; bonuses won within DisplayTime of each other add
	/// up, and the text clears DisplayTime seconds after the last one.
	/// </summary>
	public class BonusTimeUI : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Every mesh, such as a copy or a shadow, shows the same text.
		/// </summary>
		[SerializeField]
		private	TextMesh[]	_texts;

		public	float		DisplayTime		= 2.0f;

		private	float		_bonus;
		private	float		_timeToClear;
		private	bool		_showing;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		private void Update()
		{
			if (_showing && Time.time >= _timeToClear)
			{
				Clear();
			}
		}

		public void Clear()
		{
			_bonus		= 0f;
			_showing	= false;
			SetText(string.Empty);
		}

		public void AddTime(float time)
		{
			_bonus			+= time;
			_timeToClear	= Time.time + DisplayTime;
			_showing		= true;
			SetText("+" + _bonus.ToString("F2") + "s");
		}

		private void SetText(string text)
		{
			int i, length;

			length = _texts.Length;
			for (i = 0; i < length; i++)
			{
				_texts[i].text = text;
			}
		}
		#endregion
	}
}
