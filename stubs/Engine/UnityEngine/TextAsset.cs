// Stand-in for Unity's TextAsset (UnityEngine).
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset()
			: this("")
		{
		}

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		// As Unity 2023 has it; the stand-in builds asset-bundle texts this way.
		public TextAsset(ReadOnlySpan<byte> bytes)
		{
			data = bytes.ToArray();
		}

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
