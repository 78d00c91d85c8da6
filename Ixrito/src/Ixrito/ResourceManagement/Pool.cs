using UnityEngine;

namespace Ixrito.ResourceManagement
{
	/// <summary>
	/// Fixed set of inactive copies of a prefab, kept as children of this object. GetObject hands
	/// out a free one, Recycle takes it back.
	/// </summary>
	public class Pool : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private	PoolObject		_prefab;
		/// <summary>
		/// MiniMap has 30 zombie icons, so no more than that should be out at once.
		/// </summary>
		[SerializeField]
		private	int				_size			= 20;

		private	PoolObject[]	_objects;
		private	bool[]			_inUse;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Makes the copies, each parked inactive and free at the pool's position.
		/// </summary>
		public void Initialize()
		{
			int i;

			_objects	= new PoolObject[_size];
			_inUse		= new bool[_size];
			for (i = 0; i < _size; i++)
			{
				_objects[i]						= Instantiate(_prefab);
				_objects[i].transform.parent	= transform;
				_objects[i].PoolIndex			= i;
				Recycle(i);
			}
		}

		public int GetPoolSize()
		{
			return _size;
		}

		/// <summary>
		/// The first free object, marked as in use but left inactive for the caller to place; null
		/// when every object is out.
		/// </summary>
		public PoolObject GetObject()
		{
			int i;
			PoolObject result = null;

			for (i = 0; result == null && i < _size; i++)
			{
				if (_inUse[i] == false)
				{
					_inUse[i]	= true;
					result		= _objects[i];
				}
			}

			return result;
		}

		/// <summary>
		/// Deactivates the object and puts it back at the pool's position as free.
		/// </summary>
		public void Recycle(int index)
		{
			_objects[index].gameObject.SetActive(false);
			_objects[index].transform.localPosition	= Vector3.zero;
			_inUse[index]							= false;
		}

		public void RecycleAll()
		{
			int i;

			for (i = 0; i < _size; i++)
			{
				Recycle(i);
			}
		}
		#endregion
	}
}
