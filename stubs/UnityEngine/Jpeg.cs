// Stand-in for Unity (UnityEngine): the JPEG encoding behind Texture2D.EncodeToJPG (baseline, 4:4:4,
// quality 75, the standard tables of the JPEG specification, Annex K).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	internal static class JpegEncoder
	{
		private static readonly byte[] Zigzag = {
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
			35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
		private static readonly byte[] LumQ = {
			16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
			18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
		private static readonly byte[] ChrQ = {
			17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
			99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };
		private static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
		private static readonly byte[] DcChrBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
		private static readonly byte[] DcVals = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		private static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
		private static readonly byte[] AcLumVals = {
			0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
			0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
			0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
			0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
			0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
			0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
			0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };
		private static readonly byte[] AcChrBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
		private static readonly byte[] AcChrVals = {
			0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
			0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
			0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
			0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
			0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
			0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
			0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };

		private class Writer
		{
			public MemoryStream s = new MemoryStream();
			private int m_bits;
			private int m_count;
			public void Put(int code, int length)
			{
				for (int i = length - 1; i >= 0; i--)
				{
					m_bits = (m_bits << 1) | ((code >> i) & 1);
					if (++m_count == 8)
					{
						s.WriteByte((byte)m_bits);
						if (m_bits == 0xFF) s.WriteByte(0);
						m_bits = 0;
						m_count = 0;
					}
				}
			}
			public void Flush() { while (m_count != 0) Put(1, 1); }
		}

		// code and length for each symbol, from the spec's bit counts
		private static int[][] Table(byte[] bits, byte[] vals)
		{
			int[][] t = new int[256][];
			int code = 0, k = 0;
			for (int len = 1; len <= 16; len++)
			{
				for (int i = 0; i < bits[len - 1]; i++) t[vals[k++]] = new int[] { code++, len };
				code <<= 1;
			}
			return t;
		}

		/// <summary>
		/// The quality is fixed here, while Unity's EncodeToJPG takes a quality from 1 to 100, with
		/// 75 as its default.
		/// </summary>
		private static byte[] Scale(byte[] q)
		{
			byte[] r = new byte[64];
			for (int i = 0; i < 64; i++) r[i] = (byte)Mathf.Clamp((q[i] * 50 + 50) / 100, 1, 255);   // quality 75
			return r;
		}

		public static byte[] Encode(Color32[] pixels, int width, int height)
		{
			byte[] lq = Scale(LumQ), cq = Scale(ChrQ);
			int[][] dcL = Table(DcLumBits, DcVals), dcC = Table(DcChrBits, DcVals);
			int[][] acL = Table(AcLumBits, AcLumVals), acC = Table(AcChrBits, AcChrVals);
			Writer w = new Writer();
			MemoryStream s = w.s;
			s.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
			for (int t = 0; t < 2; t++)
			{
				s.Write(new byte[] { 0xFF, 0xDB, 0, 67, (byte)t });
				byte[] q = t == 0 ? lq : cq;
				for (int i = 0; i < 64; i++) s.WriteByte(q[Zigzag[i]]);
			}
			s.Write(new byte[] { 0xFF, 0xC0, 0, 17, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 });
			byte[][] hb = { DcLumBits, AcLumBits, DcChrBits, AcChrBits };
			byte[][] hv = { DcVals, AcLumVals, DcVals, AcChrVals };
			byte[] hid = { 0x00, 0x10, 0x01, 0x11 };
			for (int t = 0; t < 4; t++)
			{
				int len = 2 + 1 + 16 + hv[t].Length;
				s.Write(new byte[] { 0xFF, 0xC4, (byte)(len >> 8), (byte)len, hid[t] });
				s.Write(hb[t]);
				s.Write(hv[t]);
			}
			s.Write(new byte[] { 0xFF, 0xDA, 0, 12, 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 });
			int[] prev = new int[3];
			float[] block = new float[64];
			for (int by = 0; by < height; by += 8)
			{
				for (int bx = 0; bx < width; bx += 8)
				{
					for (int comp = 0; comp < 3; comp++)
					{
						for (int y = 0; y < 8; y++)
						{
							for (int x = 0; x < 8; x++)
							{
								// Unity's rows run bottom-up, JPEG's top-down
								int px = Math.Min(bx + x, width - 1), py = height - 1 - Math.Min(by + y, height - 1);
								Color32 c = pixels[py * width + px];
								float v = comp == 0 ? 0.299f * c.r + 0.587f * c.g + 0.114f * c.b
									: comp == 1 ? -0.168736f * c.r - 0.331264f * c.g + 0.5f * c.b + 128f
									: 0.5f * c.r - 0.418688f * c.g - 0.081312f * c.b + 128f;
								block[y * 8 + x] = v - 128f;
							}
						}
						EncodeBlock(w, block, comp == 0 ? lq : cq, comp == 0 ? dcL : dcC, comp == 0 ? acL : acC, ref prev[comp]);
					}
				}
			}
			w.Flush();
			s.Write(new byte[] { 0xFF, 0xD9 });
			return s.ToArray();
		}

		private static void EncodeBlock(Writer w, float[] block, byte[] q, int[][] dc, int[][] ac, ref int prevDc)
		{
			int[] coef = new int[64];
			for (int v = 0; v < 8; v++)
			{
				for (int u = 0; u < 8; u++)
				{
					double sum = 0;
					for (int y = 0; y < 8; y++)
					{
						for (int x = 0; x < 8; x++)
						{
							sum += block[y * 8 + x] * Math.Cos((2 * x + 1) * u * Math.PI / 16) * Math.Cos((2 * y + 1) * v * Math.PI / 16);
						}
					}
					double cu = u == 0 ? Math.Sqrt(0.5) : 1, cv = v == 0 ? Math.Sqrt(0.5) : 1;
					coef[v * 8 + u] = (int)Math.Round(0.25 * cu * cv * sum / q[v * 8 + u]);
				}
			}
			int diff = coef[0] - prevDc;
			prevDc = coef[0];
			PutValue(w, dc, 0, diff);
			int run = 0;
			for (int i = 1; i < 64; i++)
			{
				int c = coef[Zigzag[i]];
				if (c == 0)
				{
					run++;
					continue;
				}
				while (run > 15)
				{
					w.Put(ac[0xF0][0], ac[0xF0][1]);
					run -= 16;
				}
				PutValue(w, ac, run, c);
				run = 0;
			}
			if (run > 0) w.Put(ac[0][0], ac[0][1]);
		}

		private static void PutValue(Writer w, int[][] table, int run, int value)
		{
			int a = Math.Abs(value), size = 0;
			while (a > 0) { size++; a >>= 1; }
			int[] code = table[(run << 4) | size];
			w.Put(code[0], code[1]);
			if (size > 0) w.Put(value < 0 ? value + (1 << size) - 1 : value, size);
		}
	}
}
