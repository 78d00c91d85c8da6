/// <summary>
/// What makes an item lockable: the ID it is saved under once unlocked, its price in blocks and
/// whether it starts locked. The default value is an item that is free from the start.
/// </summary>
[System.Serializable]
public struct ItemLock
{
	public	string	ID;
	public	int		Price;
	public	bool	Locked;
}
