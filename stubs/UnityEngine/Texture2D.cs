// Stand-in for the engine's Texture2D, written from its callers: keeps its pixels in memory and draws nothing;
// EncodeToPNG and EncodeToJPG write real images of them, LoadImage reads PNGs.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color[] m_Pixels;

		public Texture2D()
			: this(2, 2)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			format = textureFormat;
			mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(m_Width, m_Height), 2)) : 1;
			m_Pixels = new Color[m_Width * m_Height];
		}

		/// <summary>
		/// linear is ignored in this stub.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
			: this(width, height, textureFormat, mipChain)
		{
		}

		public TextureFormat format { get; private set; }

		public int mipmapCount { get; private set; }

		public bool alphaIsTransparency { get; set; }

		public static Texture2D whiteTexture
		{
			// Each read builds a new 4x4 texture, where Unity hands back one shared texture.
			get { return Filled(Color.white); }
		}

		public static Texture2D blackTexture
		{
			get { return Filled(Color.black); }
		}

		private static Texture2D Filled(Color c)
		{
			Texture2D t = new Texture2D(4, 4);
			for (int i = 0; i < t.m_Pixels.Length; i++)
			{
				t.m_Pixels[i] = c;
			}
			return t;
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			// Takes the nearest pixel, clamped to the edge, with no blending, whereas Unity
			// interpolates between neighbouring pixels.
			return GetPixel((int)(u * m_Width), (int)(v * m_Height));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			// Pixels outside the texture are clamped to its edge here, while Unity rejects a block
			// that does not fit.
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
				}
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			// A colour array of the wrong length is copied as far as it fits, where Unity rejects
			// it.
			Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = m_Pixels[i];
			}
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = colors[i];
			}
		}

		/// <summary>
		/// Does nothing, since the pixels already live in m_Pixels and there is no GPU copy to
		/// update as in Unity.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		public bool Resize(int width, int height)
		{
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			m_Pixels = new Color[m_Width * m_Height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			this.format = format;
			return Resize(width, height);
		}

		// Reads raw RGBA32 bytes, bottom row first, as the texture's format would store them.
		public void LoadRawTextureData(byte[] data)
		{
			// Data of the wrong size is read as far as it goes here, while Unity rejects it.
			for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++)
			{
				m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
			}
		}

		public byte[] GetRawTextureData()
		{
			byte[] data = new byte[m_Pixels.Length * 4];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color32 c = m_Pixels[i];
				data[i * 4] = c.r;
				data[i * 4 + 1] = c.g;
				data[i * 4 + 2] = c.b;
				data[i * 4 + 3] = c.a;
			}
			return data;
		}

		// Nothing is on the screen to read, so the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		// Reads a PNG (not interlaced) into the texture, which takes the image's size; other formats are not read, the
		// texture stays as it is and the load reports failure.
		public bool LoadImage(byte[] data)
		{
			int width;
			int height;
			Color32[] pixels = PngReader.Decode(data, out width, out height);
			if (pixels == null)
			{
				return false;
			}
			m_Width = width;
			m_Height = height;
			format = TextureFormat.RGBA32;
			m_Pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				m_Pixels[i] = pixels[i];
			}
			return true;
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			// markNonReadable is ignored, so the pixels stay readable.
			return LoadImage(data);
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)m_Width);
				WriteBigEndian(header, 4, (uint)m_Height);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(png, "IHDR", header);
				using (MemoryStream raw = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
					{
						for (int y = m_Height - 1; y >= 0; y--)
						{
							z.WriteByte(0);
							for (int x = 0; x < m_Width; x++)
							{
								Color32 c = m_Pixels[y * m_Width + x];
								z.WriteByte(c.r);
								z.WriteByte(c.g);
								z.WriteByte(c.b);
								z.WriteByte(c.a);
							}
						}
					}
					WriteChunk(png, "IDAT", raw.ToArray());
				}
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		public byte[] EncodeToJPG()
		{
			return EncodeToJPG(75);
		}

		public byte[] EncodeToJPG(int quality)
		{
			return JpegWriter.Encode(m_Pixels, m_Width, m_Height, quality);
		}

		// A baseline JPEG encoder (no subsampling, the standard Huffman tables, quality-scaled quantisation).
		private static class JpegWriter
		{
			private static readonly int[] ZigZag =
			{
				0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
				35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63
			};

			private static readonly int[] LumQuant =
			{
				16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
				18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99
			};

			private static readonly int[] ChromQuant =
			{
				17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
				99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99
			};

			private static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
			private static readonly byte[] DcChromBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
			private static readonly byte[] DcVals = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
			private static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
			private static readonly byte[] AcChromBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };

			private static readonly byte[] AcLumVals =
			{
				0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
				0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
				0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
				0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
				0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
				0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
				0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa
			};

			private static readonly byte[] AcChromVals =
			{
				0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
				0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
				0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
				0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
				0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
				0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
				0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa
			};

			private static readonly double[,] Cos = BuildCos();

			private static double[,] BuildCos()
			{
				double[,] c = new double[8, 8];
				for (int u = 0; u < 8; u++)
				{
					for (int x = 0; x < 8; x++)
					{
						c[u, x] = (u == 0 ? Math.Sqrt(0.5) : 1.0) * 0.5 * Math.Cos((2 * x + 1) * u * Math.PI / 16.0);
					}
				}
				return c;
			}

			private sealed class Huffman
			{
				public readonly int[] Codes = new int[256];
				public readonly int[] Lengths = new int[256];

				public Huffman(byte[] bits, byte[] vals)
				{
					int code = 0;
					int k = 0;
					for (int len = 1; len <= 16; len++)
					{
						for (int i = 0; i < bits[len - 1]; i++)
						{
							Codes[vals[k]] = code;
							Lengths[vals[k]] = len;
							k++;
							code++;
						}
						code <<= 1;
					}
				}
			}

			private sealed class BitWriter
			{
				private readonly MemoryStream m_Out;
				private int m_Buffer;
				private int m_Count;

				public BitWriter(MemoryStream output)
				{
					m_Out = output;
				}

				public void Write(int bits, int length)
				{
					for (int i = length - 1; i >= 0; i--)
					{
						m_Buffer = (m_Buffer << 1) | ((bits >> i) & 1);
						m_Count++;
						if (m_Count == 8)
						{
							m_Out.WriteByte((byte)m_Buffer);
							if (m_Buffer == 0xff)
							{
								m_Out.WriteByte(0);
							}
							m_Buffer = 0;
							m_Count = 0;
						}
					}
				}

				public void Flush()
				{
					while (m_Count != 0)
					{
						Write(1, 1);
					}
				}
			}

			private static int[] Scale(int[] table, int quality)
			{
				quality = Math.Max(1, Math.Min(100, quality));
				int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
				int[] result = new int[64];
				for (int i = 0; i < 64; i++)
				{
					result[i] = Math.Max(1, Math.Min(255, (table[i] * scale + 50) / 100));
				}
				return result;
			}

			private static void Marker(MemoryStream s, int marker, byte[] body)
			{
				s.WriteByte(0xff);
				s.WriteByte((byte)marker);
				s.WriteByte((byte)((body.Length + 2) >> 8));
				s.WriteByte((byte)(body.Length + 2));
				s.Write(body, 0, body.Length);
			}

			private static void HuffmanTable(MemoryStream s, int tableClassAndId, byte[] bits, byte[] vals)
			{
				byte[] body = new byte[1 + 16 + vals.Length];
				body[0] = (byte)tableClassAndId;
				Array.Copy(bits, 0, body, 1, 16);
				Array.Copy(vals, 0, body, 17, vals.Length);
				Marker(s, 0xc4, body);
			}

			public static byte[] Encode(Color[] pixels, int width, int height, int quality)
			{
				int[] lumQ = Scale(LumQuant, quality);
				int[] chromQ = Scale(ChromQuant, quality);
				using (MemoryStream s = new MemoryStream())
				{
					s.WriteByte(0xff);
					s.WriteByte(0xd8);
					Marker(s, 0xe0, new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
					byte[] dqt = new byte[130];
					dqt[0] = 0;
					dqt[65] = 1;
					for (int k = 0; k < 64; k++)
					{
						dqt[1 + k] = (byte)lumQ[ZigZag[k]];
						dqt[66 + k] = (byte)chromQ[ZigZag[k]];
					}
					Marker(s, 0xdb, dqt);
					Marker(s, 0xc0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 });
					HuffmanTable(s, 0x00, DcLumBits, DcVals);
					HuffmanTable(s, 0x10, AcLumBits, AcLumVals);
					HuffmanTable(s, 0x01, DcChromBits, DcVals);
					HuffmanTable(s, 0x11, AcChromBits, AcChromVals);
					Marker(s, 0xda, new byte[] { 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 });
					Huffman dcLum = new Huffman(DcLumBits, DcVals);
					Huffman acLum = new Huffman(AcLumBits, AcLumVals);
					Huffman dcChrom = new Huffman(DcChromBits, DcVals);
					Huffman acChrom = new Huffman(AcChromBits, AcChromVals);
					BitWriter bw = new BitWriter(s);
					double[] y = new double[64];
					double[] cb = new double[64];
					double[] cr = new double[64];
					int predY = 0;
					int predCb = 0;
					int predCr = 0;
					for (int by = 0; by < height; by += 8)
					{
						for (int bx = 0; bx < width; bx += 8)
						{
							for (int j = 0; j < 8; j++)
							{
								int row = height - 1 - Math.Min(by + j, height - 1);
								for (int i = 0; i < 8; i++)
								{
									Color c = pixels[row * width + Math.Min(bx + i, width - 1)];
									double r = Mathf.Clamp01(c.r) * 255.0;
									double g = Mathf.Clamp01(c.g) * 255.0;
									double b = Mathf.Clamp01(c.b) * 255.0;
									y[j * 8 + i] = 0.299 * r + 0.587 * g + 0.114 * b - 128.0;
									cb[j * 8 + i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
									cr[j * 8 + i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
								}
							}
							predY = Block(bw, y, lumQ, predY, dcLum, acLum);
							predCb = Block(bw, cb, chromQ, predCb, dcChrom, acChrom);
							predCr = Block(bw, cr, chromQ, predCr, dcChrom, acChrom);
						}
					}
					bw.Flush();
					s.WriteByte(0xff);
					s.WriteByte(0xd9);
					return s.ToArray();
				}
			}

			private static int Block(BitWriter bw, double[] data, int[] quant, int pred, Huffman dc, Huffman ac)
			{
				double[] tmp = new double[64];
				for (int v = 0; v < 8; v++)
				{
					for (int x = 0; x < 8; x++)
					{
						double sum = 0.0;
						for (int yy = 0; yy < 8; yy++)
						{
							sum += Cos[v, yy] * data[yy * 8 + x];
						}
						tmp[v * 8 + x] = sum;
					}
				}
				int[] q = new int[64];
				for (int v = 0; v < 8; v++)
				{
					for (int u = 0; u < 8; u++)
					{
						double sum = 0.0;
						for (int x = 0; x < 8; x++)
						{
							sum += Cos[u, x] * tmp[v * 8 + x];
						}
						q[v * 8 + u] = (int)Math.Round(sum / quant[v * 8 + u]);
					}
				}
				int diff = q[0] - pred;
				int size = Size(diff);
				bw.Write(dc.Codes[size], dc.Lengths[size]);
				if (size > 0)
				{
					bw.Write(Bits(diff, size), size);
				}
				int run = 0;
				for (int k = 1; k < 64; k++)
				{
					int value = q[ZigZag[k]];
					if (value == 0)
					{
						run++;
						continue;
					}
					while (run > 15)
					{
						bw.Write(ac.Codes[0xf0], ac.Lengths[0xf0]);
						run -= 16;
					}
					int s = Size(value);
					int symbol = (run << 4) | s;
					bw.Write(ac.Codes[symbol], ac.Lengths[symbol]);
					bw.Write(Bits(value, s), s);
					run = 0;
				}
				if (run > 0)
				{
					bw.Write(ac.Codes[0], ac.Lengths[0]);
				}
				return q[0];
			}

			private static int Size(int value)
			{
				value = Math.Abs(value);
				int size = 0;
				while (value > 0)
				{
					size++;
					value >>= 1;
				}
				return size;
			}

			private static int Bits(int value, int size)
			{
				return value < 0 ? value + (1 << size) - 1 : value;
			}
		}

		// A PNG reader for the non-interlaced images of every colour type and bit depth; rows come out bottom first.
		private static class PngReader
		{
			public static Color32[] Decode(byte[] data, out int width, out int height)
			{
				width = 0;
				height = 0;
				byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
				if (data == null || data.Length < 8)
				{
					return null;
				}
				for (int i = 0; i < 8; i++)
				{
					if (data[i] != signature[i])
					{
						return null;
					}
				}
				int bitDepth = 0;
				int colorType = 0;
				int interlace = 0;
				byte[] palette = null;
				byte[] transparency = null;
				MemoryStream idat = new MemoryStream();
				int pos = 8;
				while (pos + 8 <= data.Length)
				{
					int length = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
					string type = Encoding.ASCII.GetString(data, pos + 4, 4);
					int start = pos + 8;
					if (length < 0 || start + length > data.Length)
					{
						return null;
					}
					if (type == "IHDR")
					{
						width = (data[start] << 24) | (data[start + 1] << 16) | (data[start + 2] << 8) | data[start + 3];
						height = (data[start + 4] << 24) | (data[start + 5] << 16) | (data[start + 6] << 8) | data[start + 7];
						bitDepth = data[start + 8];
						colorType = data[start + 9];
						interlace = data[start + 12];
					}
					else if (type == "PLTE")
					{
						palette = new byte[length];
						Array.Copy(data, start, palette, 0, length);
					}
					else if (type == "tRNS")
					{
						transparency = new byte[length];
						Array.Copy(data, start, transparency, 0, length);
					}
					else if (type == "IDAT")
					{
						idat.Write(data, start, length);
					}
					else if (type == "IEND")
					{
						break;
					}
					pos = start + length + 4;
				}
				if (width <= 0 || height <= 0 || interlace != 0)
				{
					return null;
				}
				int channels;
				switch (colorType)
				{
					case 0: channels = 1; break;
					case 2: channels = 3; break;
					case 3: channels = 1; break;
					case 4: channels = 2; break;
					case 6: channels = 4; break;
					default: return null;
				}
				int bitsPerPixel = channels * bitDepth;
				int bytesPerPixel = Math.Max(1, bitsPerPixel / 8);
				int stride = (width * bitsPerPixel + 7) / 8;
				byte[] raw;
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				using (MemoryStream inflated = new MemoryStream())
				{
					z.CopyTo(inflated);
					raw = inflated.ToArray();
				}
				if (raw.Length < (stride + 1) * height)
				{
					return null;
				}
				byte[] current = new byte[stride];
				byte[] previous = new byte[stride];
				Color32[] pixels = new Color32[width * height];
				for (int y = 0; y < height; y++)
				{
					int filter = raw[y * (stride + 1)];
					Array.Copy(raw, y * (stride + 1) + 1, current, 0, stride);
					Unfilter(filter, current, previous, bytesPerPixel);
					int row = height - 1 - y;
					for (int x = 0; x < width; x++)
					{
						pixels[row * width + x] = Pixel(current, x, colorType, bitDepth, channels, palette, transparency);
					}
					byte[] t = previous;
					previous = current;
					current = t;
				}
				return pixels;
			}

			private static void Unfilter(int filter, byte[] line, byte[] previous, int bpp)
			{
				for (int i = 0; i < line.Length; i++)
				{
					int a = i >= bpp ? line[i - bpp] : 0;
					int b = previous[i];
					int c = i >= bpp ? previous[i - bpp] : 0;
					int value;
					switch (filter)
					{
						case 1: value = a; break;
						case 2: value = b; break;
						case 3: value = (a + b) / 2; break;
						case 4:
							int p = a + b - c;
							int pa = Math.Abs(p - a);
							int pb = Math.Abs(p - b);
							int pc = Math.Abs(p - c);
							value = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
							break;
						default: value = 0; break;
					}
					line[i] = (byte)(line[i] + value);
				}
			}

			private static int Sample(byte[] line, int index, int bitDepth)
			{
				if (bitDepth == 8)
				{
					return line[index];
				}
				if (bitDepth == 16)
				{
					return line[index * 2];
				}
				int bitPos = index * bitDepth;
				int shift = 8 - bitDepth - (bitPos % 8);
				int v = (line[bitPos / 8] >> shift) & ((1 << bitDepth) - 1);
				return v;
			}

			private static byte Scale(int value, int bitDepth)
			{
				if (bitDepth >= 8)
				{
					return (byte)value;
				}
				return (byte)(value * 255 / ((1 << bitDepth) - 1));
			}

			private static Color32 Pixel(byte[] line, int x, int colorType, int bitDepth, int channels, byte[] palette, byte[] transparency)
			{
				int i = x * channels;
				switch (colorType)
				{
					case 0:
					{
						byte g = Scale(Sample(line, i, bitDepth), bitDepth);
						return new Color32(g, g, g, 255);
					}
					case 2:
						return new Color32((byte)Sample(line, i, bitDepth), (byte)Sample(line, i + 1, bitDepth), (byte)Sample(line, i + 2, bitDepth), 255);
					case 3:
					{
						int index = Sample(line, i, bitDepth);
						if (palette == null || index * 3 + 2 >= palette.Length)
						{
							return new Color32(0, 0, 0, 255);
						}
						byte alpha = transparency != null && index < transparency.Length ? transparency[index] : (byte)255;
						return new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alpha);
					}
					case 4:
					{
						byte g = (byte)Sample(line, i, bitDepth);
						return new Color32(g, g, g, (byte)Sample(line, i + 1, bitDepth));
					}
					default:
						return new Color32((byte)Sample(line, i, bitDepth), (byte)Sample(line, i + 1, bitDepth), (byte)Sample(line, i + 2, bitDepth), (byte)Sample(line, i + 3, bitDepth));
				}
			}
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBigEndian(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			crc = Crc(crc, typeBytes);
			crc = Crc(crc, data);
			byte[] crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, crc ^ 0xffffffff);
			s.Write(crcBytes, 0, 4);
		}

		private static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			return crc;
		}
	}
}
