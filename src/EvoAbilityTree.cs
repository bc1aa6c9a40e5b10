using System.Collections.Generic;

// Which characters a character awakens (evolves by ability tree) into.
[System.Serializable]
public class EvoAbilityTree
{
	[System.Serializable]
	public class Entry
	{
		public uint charaId;
		public List<uint> treeIds = new List<uint>();
	}

	public List<Entry> tables = new List<Entry>();

	// The ability-tree targets of a character; empty when it has none.
	public List<uint> Find(uint charaId)
	{
		Entry entry = tables.Find(t => t.charaId == charaId);
		return entry == null ? new List<uint>() : entry.treeIds;
	}
}
