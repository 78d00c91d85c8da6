using System.Collections.Generic;
using System.IO;

namespace Ixrito.Persistence
{
	/// <summary>
	/// Saved data shared by every game: the blocks earned and the IDs of the items unlocked.
	/// Subclasses read and write their own fields after these, and write their own file.
	/// </summary>
	public abstract class SyncDataBase
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		public	int				Blocks;
		public	List<string>	UnlockedItems	= new List<string>();

		/// <summary>
		/// One file per data type, named after it, e.g. "PersistentData.dat".
		/// </summary>
		public string FileName
		{
			get { return GetType().Name + ".dat"; }
		}
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Read order must match Save: blocks, item count, item IDs.
		/// </summary>
		public virtual void Load(BinaryReader br)
		{
			int i, length;

			Blocks	= br.ReadInt32();
			length	= br.ReadInt32();
			UnlockedItems.Clear();
			for (i = 0; i < length; i++)
			{
				UnlockedItems.Add(br.ReadString());
			}
		}

		public virtual void Save(BinaryWriter bw)
		{
			int i, length;

			bw.Write(Blocks);
			length = UnlockedItems.Count;
			bw.Write(length);
			for (i = 0; i < length; i++)
			{
				bw.Write(UnlockedItems[i]);
			}
		}

		/// <summary>
		/// Writes the whole data to its file; PersistenceManager.Save(true) hands the write to it.
		/// </summary>
		public abstract void SaveToFileCallback();
		#endregion
	}
}
