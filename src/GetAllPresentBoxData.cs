using System;
using System.Collections.Generic;

// What one "receive all" of the present box takes: the gifts by kind and the box numbers, with
// the messages for gifts left behind by their caps.
public class GetAllPresentBoxData
{
	public Dictionary<uint, uint> charas = new Dictionary<uint, uint>();
	public Dictionary<uint, uint> items = new Dictionary<uint, uint>();
	public Dictionary<uint, uint> gems = new Dictionary<uint, uint>();
	public Dictionary<uint, uint> tickets = new Dictionary<uint, uint>();
	public List<ulong> getList = new List<ulong>();
	public System.Text.StringBuilder error = new System.Text.StringBuilder();
}
