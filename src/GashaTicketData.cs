/*
 * GashaTicketData holds one ticket entry's id, icon id and three name keys, and returns them
 * through IGashaTicketData. The names default to "_" until the data is filled in. GashaTicketList
 * holds the serialized table of entries and finds one by id.
 */
using System;
using System.Collections.Generic;//必ず必要
using UnityEngine;//Unityのライブラリ

[System.Serializable] //シリアライズ可能属性を加える
public class GashaTicketData : IGashaTicketData {
	
	public int id;
	public int iconId;
	public string nameLangId="_";
	public string strTexName="_";
	public string dialogName="_";

	public GashaTicketData(){

	}
	public GashaTicketData(int seqid)
	{
		id = seqid;		
	}
	
	//IGashaTicketDataより継承
	public string GetNameLangId(){ return nameLangId; }
	public int GetIconId(){ return iconId; }
	public string GetStringTextureName(){ return strTexName; }
	public string GetStringDialogName(){ return dialogName; }

}

//ガシャチケットのデータのクラス
[System.Serializable] //シリアライズ可能属性を加える
public class GashaTicketList
{
	public List<GashaTicketData> tables = new List<GashaTicketData>();
	public GashaTicketList(){}

	public GashaTicketData Find(int seqid)
	{
		// Returns the first entry whose id matches. Returns null when no entry matches, and when
		// the same id appears twice the later entries are never found.
		return tables.Find(tbl => tbl.id == seqid);
	}

	public static string GetBinName()
	{
		return "GashaTicketList.bytes";
	}
	
	public static string GetBinPath()
	{
		// The table is read from the IDList folder under the file name from GetBinName.
		return "IDList/" + GetBinName();
	}
}
