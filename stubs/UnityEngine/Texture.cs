// Stand-in for UnityEngine.Texture and Texture2D (Unity 4): size and RGBA pixels, PNG encode/decode, JPEG size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		internal Color32[] m_Pixels;

		public Texture2D(int width, int height) { Init(width, height); }

		void Init(int w, int h)
		{
			m_Width = Math.Max(w, 0);
			m_Height = Math.Max(h, 0);
			m_Pixels = new Color32[m_Width * m_Height];
		}

		internal override void InitCopy() { base.InitCopy(); m_Pixels = (Color32[])m_Pixels.Clone(); }

		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
		}
		public void Apply() { }

		// rows bottom-up like Unity; PNG stores them top-down
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[m_Height * (m_Width * 4 + 1)];
			int o = 0;
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw[o++] = 0;
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, m_Width); BE(ihdr, 4, m_Height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			try { return LoadPng(data) || LoadJpegSize(data); }
			catch (Exception) { return false; }
		}

		bool LoadPng(byte[] d)
		{
			if (d.Length < 33 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71) return false;
			int w = RBE(d, 16), h = RBE(d, 20), depth = d[24], type = d[25], interlace = d[28];
			MemoryStream idat = new MemoryStream();
			byte[] palette = null, trns = null;
			for (int p = 8; p + 8 <= d.Length;)
			{
				int len = RBE(d, p);
				string kind = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
				if (kind == "IDAT") idat.Write(d, p + 8, len);
				else if (kind == "PLTE") { palette = new byte[len]; Array.Copy(d, p + 8, palette, 0, len); }
				else if (kind == "tRNS") { trns = new byte[len]; Array.Copy(d, p + 8, trns, 0, len); }
				p += 12 + len;
			}
			Init(w, h);
			int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (depth != 8 || interlace != 0 || channels == 0) return true;
			idat.Position = 0;
			MemoryStream rawStream = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(rawStream);
			byte[] raw = rawStream.ToArray();
			int stride = w * channels;
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				for (int x = 0; x < w; x++)
				{
					int i = x * channels;
					Color32 px;
					if (type == 0) px = new Color32(cur[i], cur[i], cur[i], 255);
					else if (type == 2) px = new Color32(cur[i], cur[i + 1], cur[i + 2], 255);
					else if (type == 3) px = new Color32(palette[cur[i] * 3], palette[cur[i] * 3 + 1], palette[cur[i] * 3 + 2], trns != null && cur[i] < trns.Length ? trns[cur[i]] : (byte)255);
					else if (type == 4) px = new Color32(cur[i], cur[i], cur[i], cur[i + 1]);
					else px = new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]);
					m_Pixels[(h - 1 - y) * w + x] = px;
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return true;
		}

		bool LoadJpegSize(byte[] d)
		{
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int p = 2; p + 9 < d.Length;)
			{
				if (d[p] != 0xFF) return false;
				int marker = d[p + 1], len = (d[p + 2] << 8) | d[p + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					Init((d[p + 7] << 8) | d[p + 8], (d[p + 5] << 8) | d[p + 6]);
					return true;
				}
				p += 2 + len;
			}
			return false;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static int RBE(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
		static void BE(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }

		static uint[] s_Crc;
		static void Chunk(Stream s, string kind, byte[] data)
		{
			byte[] head = new byte[8];
			BE(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)kind[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			if (s_Crc == null)
			{
				s_Crc = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[n] = c; }
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = s_Crc[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			crc ^= 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			BE(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}
	}
}
