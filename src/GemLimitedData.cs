/*
 * Master entries of limited jewels, each with an id, an icon id and a name's language key; the
 * list looks an entry up by id.
 */
using System.Collections.Generic;

// Master entry of a limited jewel (its name and icon).
[System.Serializable]
public class GemLimitedData
{
	public uint id;
	public uint iconId;
	public string nameLangId = "_";

	public GemLimitedData()
	{
	}

	public GemLimitedData(uint id)
	{
		this.id = id;
	}

	public string GetNameLangId()
	{
		return nameLangId;
	}

	public uint GetIconId()
	{
		return iconId;
	}
}

[System.Serializable]
public class GemLimitedList
{
	public List<GemLimitedData> tables = new List<GemLimitedData>();

	public GemLimitedData Find(int id)
	{
		// The int id is cast to uint; with no matching entry, Find returns null.
		return tables.Find(t => t.id == (uint)id);
	}
}
