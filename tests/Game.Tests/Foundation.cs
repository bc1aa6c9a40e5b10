using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Gives each test a fresh engine world and data folder.
	public abstract class EngineTest : IDisposable
	{
		protected EngineTest()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
			EngineHost.Reset();
			EngineHost.Errors.Clear();
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
		}
	}

	public class FoundationTests : EngineTest
	{
		[Fact]
		public void LabelTextWrapKeepsClosingPunctuationOffTheLineStart()
		{
			UILabel label = new GameObject("label").AddComponent<UILabel>();
			label.fontSize = 20;
			label.width = 100;
			label.text = "あいうえお、かき";
			label.gameObject.AddComponent<LabelTextWrap>();

			EngineHost.Frames(2);

			Assert.Equal("あいうえ\nお、かき", label.text);
		}

		[Fact]
		public void DataObjectPoolListReusesFreeEntriesAndGrowsWhenFull()
		{
			GameObject parent = new GameObject("pool");
			TS.DataObjectPoolList<TS.DataObjectPool> pool = new TS.DataObjectPoolList<TS.DataObjectPool>(parent, 2);

			TS.DataObjectPool first = pool.FindEntityPool();
			TS.DataObjectPool second = pool.FindEntityPool();
			TS.DataObjectPool third = pool.FindEntityPool();

			Assert.NotSame(first, second);
			Assert.Equal(2, third.SlotId);
			Assert.Same(parent.transform, third.transform.parent);
			first.IsUse = false;
			Assert.Same(first, pool.FindEntityPool());
		}
	}
}
