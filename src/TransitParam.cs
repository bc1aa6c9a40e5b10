using System;

/// <summary>
/// Where a scene load goes: the scene name, the transit mode number ("to") and one data value
/// (a stage id, unit id, gasha id...). Links write it as "app?scene=X&amp;to=N&amp;data=M".
/// </summary>
public class TransitParam
{
	public string scene = string.Empty;
	public uint to;
	public uint data;
	public uint mode;

	public TransitParam()
	{
	}

	public TransitParam(SceneList scene, TransitMode to)
	{
		this.scene = scene.ToStringFromEnum();
		this.to = (uint)to;
	}

	public TransitParam(string scene, TransitMode to, uint data)
	{
		this.scene = scene;
		this.to = (uint)to;
		this.data = data;
	}

	public override bool Equals(object obj)
	{
		TransitParam other = obj as TransitParam;
		return other != null && other.scene == scene && other.to == to;
	}

	public override int GetHashCode()
	{
		return scene.GetHashCode() ^ (int)to;
	}

	/// <summary>
	/// Reads "scene=X&amp;to=N&amp;data=M&amp;mode=K" (any order, unknown keys skipped). Null when the
	/// scene is missing or not a scene of the game.
	/// </summary>
	public static TransitParam DeployURLParam(string query)
	{
		if (string.IsNullOrEmpty(query))
		{
			return null;
		}
		TransitParam param = new TransitParam();
		foreach (string pair in query.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq < 0)
			{
				continue;
			}
			string key = pair.Substring(0, eq);
			string value = pair.Substring(eq + 1);
			uint number;
			uint.TryParse(value, out number);
			switch (key)
			{
			case "scene":
				param.scene = value;
				break;
			case "to":
				param.to = number;
				break;
			case "data":
				param.data = number;
				break;
			case "mode":
				param.mode = number;
				break;
			}
		}
		if (!Enum.IsDefined(typeof(SceneList), param.scene))
		{
			return null;
		}
		return param;
	}

	// A scene jump link: "app?scene=...&to=...&data=...".
	public static TransitParam GetSceneJumpParam(string link)
	{
		if (string.IsNullOrEmpty(link))
		{
			return null;
		}
		int q = link.IndexOf('?');
		return DeployURLParam(q < 0 ? link : link.Substring(q + 1));
	}
}
