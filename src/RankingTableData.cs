using System;
using System.Collections.Generic;

// The ranks one ranking reward row covers.
public class RankingTableData
{
	public long start;
	public long end;

	public RankingTableData(long start, long end)
	{
		this.start = start;
		this.end = end;
	}
}
