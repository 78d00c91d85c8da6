using System;
using System.IO;
using UnityEngine;

namespace Ixrito.Persistence
{
	/// <summary>
	/// Keeps one static copy of the saved data of type T, loads it from and saves it to
	/// persistentDataPath/FileName, and spends blocks on locked items.
	/// </summary>
	public class PersistenceManager<T> where T : SyncDataBase, new()
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		public	static	T				Data				= new T();
		/// <summary>
		/// True when Load found no saved file; the game clears it once it has been reported.
		/// </summary>
		public	static	bool			RunForTheFirstTime;
		/// <summary>
		/// Raised with the new block count whenever blocks are added or spent.
		/// </summary>
		public	static	Action<int>		OnBlocksChanged;

		private	static	bool			_dirty;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Replaces Data with a fresh T, filled from the saved file when there is one.
		/// </summary>
		public static void Load()
		{
			T data = new T();
			string path = Path.Combine(Application.persistentDataPath, data.FileName);

			if (File.Exists(path))
			{
				using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
				{
					data.Load(br);
				}
				RunForTheFirstTime = false;
			}
			else
			{
				RunForTheFirstTime = true;
			}

			Data	= data;
			_dirty	= false;
		}

		/// <summary>
		/// Writes Data to its file at once. useCallback hands the write to the data's own
		/// SaveToFileCallback; otherwise the manager writes it through Data.Save.
		/// </summary>
		public static void Save(bool useCallback)
		{
			_dirty = false;
			if (useCallback)
			{
				Data.SaveToFileCallback();
			}
			else
			{
				string path = Path.Combine(Application.persistentDataPath, Data.FileName);
				using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Create)))
				{
					Data.Save(bw);
				}
			}
		}

		/// <summary>
		/// Saves only when something changed since the last load or save.
		/// </summary>
		public static void SaveIfDirty(bool useCallback)
		{
			if (_dirty)
			{
				Save(useCallback);
			}
		}

		public static void SetDirty()
		{
			_dirty = true;
		}

		public static void AddBlocks(int blocks)
		{
			Data.Blocks += blocks;
			BlocksChanged();
		}

		/// <summary>
		/// A lock that does not start locked is always open; a locked one opens once its ID is
		/// among the unlocked items.
		/// </summary>
		public static bool ItemIsLocked(ItemLock itemLock)
		{
			return itemLock.Locked && !Data.UnlockedItems.Contains(itemLock.ID);
		}

		/// <summary>
		/// Spends the lock's price in blocks and records the item as unlocked. Returns false, and
		/// spends nothing, when the item is already open or the blocks do not cover the price.
		/// </summary>
		public static bool UnlockItemWithBlocks(ItemLock itemLock)
		{
			bool unlocked = false;

			if (ItemIsLocked(itemLock) && Data.Blocks >= itemLock.Price)
			{
				Data.Blocks -= itemLock.Price;
				Data.UnlockedItems.Add(itemLock.ID);
				BlocksChanged();
				unlocked = true;
			}

			return unlocked;
		}

		private static void BlocksChanged()
		{
			_dirty = true;
			if (OnBlocksChanged != null)
			{
				OnBlocksChanged(Data.Blocks);
			}
		}
		#endregion
	}
}
