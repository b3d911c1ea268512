// Stand-in for MD5.MD5 (small MD5 script library): hands on to System.Security.Cryptography.MD5.
using System.Text;

namespace MD5
{
	public class MD5
	{
		System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
		byte[] digest;

		public void init()
		{
			data.Clear();
			digest = null;
		}

		public void update(char[] input, ulong length)
		{
			for (ulong i = 0; i < length && i < (ulong)input.Length; i++)
				data.Add((byte)input[i]);
		}

		public void md5final()
		{
			digest = System.Security.Cryptography.MD5.HashData(data.ToArray());
		}

		public string toHexString()
		{
			if (digest == null) return "";
			StringBuilder sb = new StringBuilder(32);
			foreach (byte b in digest) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
