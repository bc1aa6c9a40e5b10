using System;
using System.Collections.Generic;
using UnityEngine;

// An open special-attack bonus as the server sends it (its open period).
[Serializable]
public class TokkouCharaData
{
	public int special_id;
	public DateTime op_date;
	public DateTime ed_date;
}
