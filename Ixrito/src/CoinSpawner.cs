using UnityEngine;
using Ixrito.Persistence;

/// <summary>
/// The coin on the track in the endless mode: it is placed in one of the current track's spawn
/// areas and shown on the minimap; picking it up adds one block and moves it to a new spot.
/// </summary>
public class CoinSpawner : MonoBehaviour
{
	#region MEMBERS //////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private	TrackManager	_trackManager;
	[SerializeField]
	private	MiniMap			_miniMap;
	/// <summary>
	/// The coin the minimap shows, with its trigger.
	/// </summary>
	[SerializeField]
	private	Transform		_coin;
	[SerializeField]
	private	OnTrigger		_collider;

	private	Vector3			_pos			= Vector3.zero;
	#endregion

	#region METHODS //////////////////////////////////////////////////////////////////////////////
	private void Start()
	{
		_collider.OnEnter += TriggerHandler;
	}

	public void EnableCoin(bool enable)
	{
		_coin.gameObject.SetActive(enable);
		_miniMap.ShowCoinIcon(enable);
	}

	/// <summary>
	/// Spawn areas write only x and z, so the coin keeps its height.
	/// </summary>
	public void RelocateCoin()
	{
		_pos = _coin.position;
		_trackManager.SpawnAreas.GetRandomPoint(ref _pos);
		_coin.position = _pos;
		_miniMap.ShowCoinIcon(_coin.gameObject.activeSelf);
	}

	/// <summary>
	/// Any trigger entering the coin collects it, as with the power-up pickup.
	/// </summary>
	private void TriggerHandler(Collider other)
	{
		PersistenceManager<PersistentData>.AddBlocks(1);
		RelocateCoin();
	}
	#endregion
}
