using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads on Android and iOS; a video pays out only when watched to the
/// end. Plain ads come from the other wrappers.
/// </summary>
public class UnityAdsWrapper : AdWrapperBase
{
	#region MEMBERS //////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private	string	_androidGameId			= string.Empty;
	[SerializeField]
	private	string	_iosGameId				= string.Empty;
	[SerializeField]
	private	string	_rewardedPlacement		= "rewardedVideo";
	[SerializeField]
	private	bool	_testMode;
	#endregion

	#region METHODS //////////////////////////////////////////////////////////////////////////////
	public override bool IsAvailable()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public override void Init()
	{
		if (!Advertisement.isInitialized)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Advertisement.Initialize(_androidGameId, _testMode);
			}
			else
			{
				Advertisement.Initialize(_iosGameId, _testMode);
			}
		}
	}

	public override bool NonRewardedReady()
	{
		return false;
	}

	public override bool RewardedReady()
	{
		return Advertisement.IsReady(_rewardedPlacement);
	}

	/// <summary>
	/// Never ready, so this only reports that no ad was shown.
	/// </summary>
	public override void ShowNonRewarded()
	{
		if (OnAdDone != null)
		{
			OnAdDone(false);
		}
	}

	public override void ShowRewarded()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = RewardedResultHandler;
		Advertisement.Show(_rewardedPlacement, options);
	}

	private void RewardedResultHandler(ShowResult result)
	{
		if (OnRewardedAdDone != null)
		{
			OnRewardedAdDone(result == ShowResult.Finished);
		}
	}
	#endregion
}
