using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleResource
{
	// Loads a list of bundles from the download host and hands each asset to its callback.
	// Update is polled each frame and answers true once every callback has reported finished.
	public class ABRLoad
	{
		class Entry
		{
			public LoadParam param;
			public WWW www;
			public bool called;
			public bool finished;
		}

		readonly List<Entry> entries = new List<Entry>();

		public void Load(List<LoadParam> loadParams)
		{
			entries.Clear();
			foreach (LoadParam param in loadParams)
			{
				entries.Add(new Entry { param = param, www = new WWW(ABRManager.GetDownloadURL(param.data.asset_path)) });
			}
		}

		public bool Update()
		{
			bool done = true;
			foreach (Entry entry in entries)
			{
				if (entry.finished)
				{
					continue;
				}
				done = false;
				if (entry.called || !entry.www.isDone)
				{
					continue;
				}
				entry.called = true;
				Entry e = entry;
				if (!string.IsNullOrEmpty(entry.www.error))
				{
					// A missing file leaves that data empty; the rest of the load goes on.
					Debug.LogWarning("ABRLoad: " + entry.param.data.asset_path + ": " + entry.www.error);
					e.finished = true;
					continue;
				}
				TextAsset asset = ABRManager.CreateTextAsset(entry.param.data.asset_name, entry.www.bytes);
				try
				{
					entry.param.callback(SingleObject<ExternalData>.instance, asset, () => e.finished = true, entry.param.data);
				}
				catch (System.Exception ex)
				{
					// Broken data must not stall the whole load: that table stays as it was.
					Debug.LogError("ABRLoad: " + entry.param.data.asset_path + ": " + ex);
					e.finished = true;
				}
			}
			return done;
		}
	}
}
