using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The engine, like the real one, is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixrito.Tests
{
	/// <summary>
	/// Each test starts from a reset engine, reset service stand-ins and an empty save folder of its own.
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string _saveFolder;

		protected EngineTest()
		{
			_saveFolder = Path.Combine(Path.GetTempPath(), "ixrito-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_saveFolder);
			Engine.Reset();
			Application.persistentDataPath = _saveFolder;
			StandardPurchasingModule.Reset();
			PlayGamesPlatform.Reset();
			Advertisement.Reset();
		}

		public void Dispose()
		{
			Engine.Reset();
			Directory.Delete(_saveFolder, true);
		}
	}
}
