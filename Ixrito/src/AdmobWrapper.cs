using UnityEngine;

/// <summary>
/// Interstitials through the Admob component. Admob loads an ad on each Show, so one is ready
/// whenever none is running and the network can be reached. It has no rewarded ads.
/// </summary>
public class AdmobWrapper : AdWrapperBase
{
	#region MEMBERS //////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private	Admob	_admob;

	private	bool	_showing;
	#endregion

	#region METHODS //////////////////////////////////////////////////////////////////////////////
	public override bool IsAvailable()
	{
		return _admob != null;
	}

	public override void Init()
	{
		_admob.OnAdDone += AdmobDoneHandler;
	}

	public override bool NonRewardedReady()
	{
		return !_showing && Application.internetReachability != NetworkReachability.NotReachable;
	}

	public override bool RewardedReady()
	{
		return false;
	}

	public override void ShowNonRewarded()
	{
		_showing = true;
		_admob.Show();
	}

	/// <summary>
	/// Never ready, so this only reports that no reward was given.
	/// </summary>
	public override void ShowRewarded()
	{
		if (OnRewardedAdDone != null)
		{
			OnRewardedAdDone(false);
		}
	}

	/// <summary>
	/// Admob calls back once per attempt, shown or not, without saying which; the attempt counts
	/// as done.
	/// </summary>
	private void AdmobDoneHandler()
	{
		_showing = false;
		if (OnAdDone != null)
		{
			OnAdDone(true);
		}
	}
	#endregion
}
