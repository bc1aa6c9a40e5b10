using System;

// Master data of a kind of map gimmick: its icon and the texts of its explanation.
[Serializable]
public class GimmickData
{
	public int typeId;
	public bool enabled;
	public int imageId;
	public string titleLangId;
	public string textLangId;
}
