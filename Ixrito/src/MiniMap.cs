/*
 * Places icons on a minimap by projecting the world positions of the car, zombies, coin and
 * power-up around a track centre. Each icon's local x and y come from the world x and z offset
 * from TrackCenter, multiplied by Scale. Nothing is placed while TrackCenter is null. Update
 * refreshes the player and zombie icons every frame, while the coin and power-up icons are placed
 * only when their Show methods are called.
 */
using UnityEngine;


public class MiniMap : MonoBehaviour
{
	[SerializeField]private Transform				_car;
	[SerializeField]private Transform				_mapCenter;
	[SerializeField]private SpriteRenderer			_playerIcon;
	[SerializeField]private SpriteRenderer			_powerUpIcon;
	[SerializeField]private SpriteRenderer			_coinIcon;
	[SerializeField]private SpriteRenderer			_zombieIconPrefab;
	[SerializeField]private Transform				_coin;
	[SerializeField]private Transform				_powerUp;
	public Transform								TrackCenter;
	public Zombie[]									Zombies;

	private SpriteRenderer[]						_zombieIcons;


	public float				Scale								=0.1f;

	[SerializeField]private Vector3				_offset				=Vector3.zero;
	


	private void Update()
	{
		if(_zombieIcons==null)
		{
			// A fixed pool of 30 zombie icons is created on the first frame, under the map centre.
			_zombieIcons=new SpriteRenderer[30];
			for(int i=0; i<_zombieIcons.Length; i++)
			{
				_zombieIcons[i]					=Instantiate(_zombieIconPrefab);
				_zombieIcons[i].transform.parent=_mapCenter;
			}
		}


		SetPlayerIcon();
		SetZombieIcons();
	}

	private void SetPlayerIcon()
	{
		Vector3		pos;

		pos=Vector3.zero;
		if(TrackCenter!=null)
		{
			// Example: a car at (50, 0, -20), with the centre at the origin and Scale 0.1, gives
			// an icon at (5, -2, 0).
			pos							=(_car.position-TrackCenter.position)*Scale;
			_playerIcon.transform.localPosition		=new Vector3(pos.x, pos.z, 0);
		}
	}

	public void ShowPowerUpIcon(bool show)
	{
		Vector3		pos;

		pos=Vector3.zero;
		if(show)
		{
			if(TrackCenter!=null)
			{
				pos							=(_powerUp.position-TrackCenter.position)*Scale;
				_powerUpIcon.transform.localPosition		=new Vector3(pos.x, pos.z, 0);
				_powerUpIcon.enabled		=true;
			}
		}
		else
		{
			_powerUpIcon.enabled			=false;
		}
	}

	public void ShowCoinIcon(bool show)
	{
		Vector3		pos;

		pos=Vector3.zero;
		if(show)
		{
			if(TrackCenter!=null)
			{
				pos							=(_coin.position-TrackCenter.position)*Scale;
				_coinIcon.transform.localPosition			=new Vector3(pos.x, pos.z, 0);
				_coinIcon.enabled			=true;
			}
		}
		else
		{
			_coinIcon.enabled				=false;
		}
	}

	private void SetZombieIcons()
	{
		int			i, length, total, next;
		Zombie		z;
		Vector3		pos;


		pos		=new Vector3(1000,1000,1000);
		if(Zombies!=null && TrackCenter!=null)
		{
			length	=_zombieIcons.Length;
			total		=Zombies.Length;
			next=0;
			for(i=0; i<total; i++)
			{
				z=Zombies[i];
				if(z!=null)
				{
					if(z.ShowOnMiniMap)
					{
						pos							=(z.transform.position-TrackCenter.position)*Scale;
						_zombieIcons[next].transform.localPosition	=new Vector3(pos.x, pos.z, 0);
						_zombieIcons[next].enabled	=true;
						// Visible zombies fill the pool in order, and every remaining icon is
						// hidden below.
						next++;
					}
				}
			}

			for(; next<length; next++)
			{
				_zombieIcons[next].enabled				=false;
			}

		}
	}
}
