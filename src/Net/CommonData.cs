// The status part every answer of the game's server carries (status_code is HTTP-like: 200 OK).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class CommonData
	{
		public int status_code;
	}
}
