/*
 * Wraps one WWW download with a time-out clock and a success or failure callback that fires at
 * most once. The caller ticks UpdateTime each frame, polls IsTimeout, and reports the outcome
 * through Succeeded or Failed; the first of these sets isFinished, and any later call does
 * nothing.
 */
using System;
using UnityEngine;

namespace AssetBundleResource
{
	// A download of one bundle or file with its time-out and its one-shot result callbacks.
	public class AssetBundleWWW
	{
		const float TimeoutSeconds = 30f;

		public WWW www;
		public Hash128 hash;
		public uint crc;
		public bool isCache;
		public bool isKeep;
		public AssetBundle assetBundle;
		float elapsed;
		bool isFinished;
		Action<AssetBundleWWW> succeeded;
		Action<AssetBundleWWW> failed;

		public AssetBundleWWW(WWW www, Hash128 hash, uint crc, bool isCache, bool isKeep, Action<AssetBundleWWW> succeeded, Action<AssetBundleWWW> failed)
		{
			this.www = www;
			this.hash = hash;
			this.crc = crc;
			this.isCache = isCache;
			this.isKeep = isKeep;
			this.succeeded = succeeded;
			this.failed = failed;
		}

		public void UpdateTime()
		{
			if (!www.isDone)
			{
				// Unscaled time keeps counting while the game is paused or slowed, so the limit is
				// in real seconds.
				elapsed += Time.unscaledDeltaTime;
			}
		}

		public bool IsTimeout()
		{
			// A request that is done never counts as timed out, even when elapsed has passed the
			// limit.
			return !www.isDone && elapsed > TimeoutSeconds;
		}

		public void Succeeded(AssetBundle bundle)
		{
			if (isFinished)
			{
				return;
			}
			// The flag is set before the callback runs, so a callback that reports again is
			// ignored.
			isFinished = true;
			assetBundle = bundle;
			if (succeeded != null)
			{
				succeeded(this);
			}
		}

		public void Failed()
		{
			if (isFinished)
			{
				return;
			}
			isFinished = true;
			if (failed != null)
			{
				failed(this);
			}
		}
	}
}
