/*
 * Tests a Pool of three objects made from a prefab. The private _prefab and _size are set through
 * reflection before Initialize builds the objects. Pooled is a PoolObject that does nothing.
 */
using System.Reflection;
using Ixrito.ResourceManagement;
using UnityEngine;
using Xunit;

namespace Ixrito.Tests
{
	public class PoolTests : EngineTest
	{
		private class Pooled : PoolObject
		{
			public override void ResetObject()
			{
			}

			public override void Go()
			{
			}
		}

		[Fact]
		public void ThePoolHandsOutObjectsUntilNoneIsFreeAndTakesThemBack()
		{
			Pool pool = new GameObject("pool").AddComponent<Pool>();
			Pooled prefab = new GameObject("zombie").AddComponent<Pooled>();
			typeof(Pool).GetField("_prefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, prefab);
			typeof(Pool).GetField("_size", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, 3);
			pool.Initialize();

			PoolObject first = pool.GetObject();
			PoolObject second = pool.GetObject();
			Assert.NotSame(first, second);
			Assert.NotNull(pool.GetObject());
			// With size 3 the fourth request gets null.
			Assert.Null(pool.GetObject());

			second.gameObject.SetActive(true);
			// Recycling by PoolIndex deactivates the object and makes it the next one handed out.
			// RecycleAll frees every object, so the first one comes back first.
			pool.Recycle(second.PoolIndex);
			Assert.False(second.gameObject.activeSelf);
			Assert.Same(second, pool.GetObject());

			pool.RecycleAll();
			Assert.Same(first, pool.GetObject());
		}
	}
}
