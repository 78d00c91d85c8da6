/*
 * Chooses among several ad wrappers and passes on their completion results. The first Update runs
 * Init once. Init keeps only the wrappers whose IsAvailable returns true, packs them at the front
 * of _availableAdWrappers, subscribes to their done events and initializes them. The readiness
 * checks and the Show calls then scan that packed prefix in array order and use the first wrapper
 * that is ready. Before that first Update the count is zero, so nothing reports ready.
 */
using UnityEngine;


public class AdManager : MonoBehaviour
{
    public System.Action<bool> OnAdDone;
	public System.Action<bool> OnRewardedAdDone;
	
	[SerializeField] AdWrapperBase[] _adWrappers;
	[SerializeField] AdWrapperBase[] _availableAdWrappers;
	/// <summary>
	/// Number of filled leading slots in _availableAdWrappers. Slots past it stay null, so every
	/// loop stops at this count, not at the array's Length.
	/// </summary>
	int _totalAvailableAdWrappers;

	STATE _state;


	#region Monobehavior

	void Update()
	{
		switch(_state)
        {
			case STATE.LIMBO:
				Init();
				_state = STATE.READY;
				break;

			case STATE.READY:
				break;
        }
	}

	#endregion

	void Init()
	{
        // VERIFY availability adWrapper
        if (_adWrappers != null)
        {
			int l = _adWrappers.Length;
			_availableAdWrappers = new AdWrapperBase[l];

			int j;
			int m = 0;

            for (j = 0; j < l; j++)
            {
				if (_adWrappers[j].IsAvailable())
                {
					_adWrappers[j].OnAdDone += AdDoneHandler;
					_adWrappers[j].OnRewardedAdDone += RewardedAdDoneHandler;
					_adWrappers[j].Init();

					// For example, with wrappers A, B and C where only B and C are available, the
					// array becomes B, C, null and the count is 2.
					_availableAdWrappers[m] = _adWrappers[j];
					m++;
                }
            }

			_totalAvailableAdWrappers = m;
        }
    }

	void AdDoneHandler(bool success)
    {
		if(OnAdDone != null)
        {
			OnAdDone(success);
        }
    }

	void RewardedAdDoneHandler(bool success)
    {
		if(OnRewardedAdDone != null)
        {
			OnRewardedAdDone(success);
        }
    }

	public bool IsNonRewardedReady()
    {
		int i = 0;
		bool found = false;

		for (i = 0; !found && i < _totalAvailableAdWrappers; i++)
		{
			if (_availableAdWrappers[i].NonRewardedReady())
			{
				found = true;
			}
		}

		return found;
    }

	public bool IsRewardedReady()
    {
		int i = 0;
		bool found = false;

		for (i = 0; !found && i < _totalAvailableAdWrappers; i++)
		{
			if (_availableAdWrappers[i].RewardedReady())
			{
				found = true;
			}
		}

		return found;
	}

	public void ShowNonRewarded()
    {
		int i = 0;
		bool found = false;

		for (i = 0; !found && i < _totalAvailableAdWrappers; i++)
		{
			if(_availableAdWrappers[i].NonRewardedReady())
            {
				found = true;
				
				_availableAdWrappers[i].ShowNonRewarded();
			}
		}

		// IF no ad was ready
		if(!found && OnAdDone != null)
        {
			// Callers waiting on OnAdDone still get a false result when no wrapper is ready,
			// including before Init has run.
			OnAdDone(false);
        }
	}

	public void ShowRewarded()
	{
		int i = 0;
		bool found = false;

		for (i = 0; !found && i < _totalAvailableAdWrappers; i++)
		{
			if (_availableAdWrappers[i].RewardedReady())
			{
				found = true;
				
				_availableAdWrappers[i].ShowRewarded();
			}
		}

		// IF no ad was ready
		if (!found && OnRewardedAdDone != null)
		{
			OnRewardedAdDone(false);
		}
	}

	enum STATE
    {
		LIMBO,
		READY
    }
}
