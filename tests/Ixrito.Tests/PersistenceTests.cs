/*
 * Tests the static PersistenceManager over PersistentData: saved fields surviving a save and
 * reload, block-priced unlocking with its change callback, and saving only when dirty. Every test
 * calls Load first. When no save exists, Load reports RunForTheFirstTime.
 */
using System.Collections.Generic;
using Ixrito.Persistence;
using Xunit;

namespace Ixrito.Tests
{
	public class PersistenceTests : EngineTest
	{
		[Fact]
		public void SavedDataComesBackWithItsBaseFieldsAndAMissingSaveIsAFirstRun()
		{
			PersistenceManager<PersistentData>.Load();
			Assert.True(PersistenceManager<PersistentData>.RunForTheFirstTime);

			PersistentData data = PersistenceManager<PersistentData>.Data;
			data.Blocks = 37;
			data.UnlockedItems.Add("truck");
			data.HighScore = new int[] { 5, 6, 7 };
			data.SelectedVehicleIndex = 2;
			data.AdsRemoved = true;
			data.NoAdsTime = "1234";
			// Save(true) followed by Load reads the data back from storage, and Data is fetched
			// again rather than reusing the old reference.
			PersistenceManager<PersistentData>.Save(true);
			PersistenceManager<PersistentData>.Load();

			data = PersistenceManager<PersistentData>.Data;
			Assert.False(PersistenceManager<PersistentData>.RunForTheFirstTime);
			Assert.Equal(37, data.Blocks);
			Assert.Equal(new[] { "truck" }, data.UnlockedItems);
			Assert.Equal(new[] { 5, 6, 7 }, data.HighScore);
			Assert.Equal(2, data.SelectedVehicleIndex);
			Assert.True(data.AdsRemoved);
			Assert.Equal("1234", data.NoAdsTime);
		}

		[Fact]
		public void ALockedItemOpensOnlyWhenTheBlocksCoverItsPrice()
		{
			List<int> reported = new List<int>();
			ItemLock truck = new ItemLock { ID = "truck", Price = 50, Locked = true };
			PersistenceManager<PersistentData>.Load();
			// OnBlocksChanged gets each new total: 49 after adding 49, and 60 after adding 11. The
			// 50 paid for the truck then leaves 10. The failed unlock at 49 and the repeat unlock
			// of an already open item report nothing. An ItemLock built without Locked reads as
			// unlocked.
			PersistenceManager<PersistentData>.OnBlocksChanged = reported.Add;

			PersistenceManager<PersistentData>.AddBlocks(49);
			Assert.False(PersistenceManager<PersistentData>.UnlockItemWithBlocks(truck));
			Assert.True(PersistenceManager<PersistentData>.ItemIsLocked(truck));

			PersistenceManager<PersistentData>.AddBlocks(11);
			Assert.True(PersistenceManager<PersistentData>.UnlockItemWithBlocks(truck));
			Assert.False(PersistenceManager<PersistentData>.ItemIsLocked(truck));
			Assert.False(PersistenceManager<PersistentData>.UnlockItemWithBlocks(truck));
			Assert.Equal(new[] { 49, 60, 10 }, reported);
			Assert.False(PersistenceManager<PersistentData>.ItemIsLocked(new ItemLock { ID = "car" }));
			// The callback is static, so it is cleared to keep it from outliving the test.
			PersistenceManager<PersistentData>.OnBlocksChanged = null;
		}

		[Fact]
		public void SaveIfDirtyWritesOnlyAfterAChange()
		{
			PersistenceManager<PersistentData>.Load();
			// With nothing changed SaveIfDirty writes nothing, so the reload still counts as a
			// first run. After SetDirty, the same call does write.
			PersistenceManager<PersistentData>.SaveIfDirty(true);
			PersistenceManager<PersistentData>.Load();
			Assert.True(PersistenceManager<PersistentData>.RunForTheFirstTime);

			PersistenceManager<PersistentData>.Data.AdsRemoved = true;
			PersistenceManager<PersistentData>.SetDirty();
			PersistenceManager<PersistentData>.SaveIfDirty(true);
			PersistenceManager<PersistentData>.Load();
			Assert.True(PersistenceManager<PersistentData>.Data.AdsRemoved);
		}
	}
}
