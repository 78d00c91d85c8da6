using UnityEngine;

namespace Ixrito.ResourceManagement
{
	/// <summary>
	/// An object a Pool hands out; PoolIndex is its slot, given back to Pool.Recycle.
	/// </summary>
	public abstract class PoolObject : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		public	int		PoolIndex;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		public abstract void ResetObject();
		public abstract void Go();
		#endregion
	}
}
