/*
 * Checks a label component that rewraps Japanese text so closing punctuation does not open a line,
 * and a pool list that hands back freed entries and adds one when all are taken.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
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

			// Five glyphs fit in width 100 at size 20, so the break moves before お to keep 、 off
			// the second line's start.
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
			// The list starts with two entries, so the third request adds one; slot ids count from
			// zero.
			Assert.Equal(2, third.SlotId);
			Assert.Same(parent.transform, third.transform.parent);
			first.IsUse = false;
			Assert.Same(first, pool.FindEntityPool());
		}
	}
}
