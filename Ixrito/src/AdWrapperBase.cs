using System;
using UnityEngine;

/// <summary>
/// One ad provider as AdManager uses it: plain (non-rewarded) and rewarded ads, each reported
/// done through its action with whether it succeeded.
/// </summary>
public abstract class AdWrapperBase : MonoBehaviour
{
	#region MEMBERS //////////////////////////////////////////////////////////////////////////////
	public	Action<bool>	OnAdDone;
	public	Action<bool>	OnRewardedAdDone;
	#endregion

	#region METHODS //////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Whether the provider can run here; AdManager uses and initialises only the available ones.
	/// </summary>
	public abstract bool IsAvailable();
	public abstract void Init();
	public abstract bool NonRewardedReady();
	public abstract bool RewardedReady();
	public abstract void ShowNonRewarded();
	public abstract void ShowRewarded();
	#endregion
}
