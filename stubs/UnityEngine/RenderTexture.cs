// Stand-in for the engine's RenderTexture, written from its callers: holds its size and format, renders nothing.
using System;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private RenderTexture() : this(256, 256, 24) { }

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		/// <summary>
		/// readWrite is ignored.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }
		public bool autoGenerateMips { get; set; } = true;
		public bool enableRandomWrite { get; set; }
		private bool m_Created;
		public static RenderTexture active { get; set; }

		public bool Create()
		{
			// Always succeeds and only sets a flag.
			m_Created = true;
			return true;
		}

		public bool IsCreated()
		{
			return m_Created;
		}

		public void Release()
		{
			m_Created = false;
		}

		public void DiscardContents()
		{
		}

		/// <summary>
		/// Always builds a new texture, unlike Unity, which reuses pooled ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		/// <summary>
		/// Does nothing, unlike Unity, which returns the texture to its pool.
		/// </summary>
		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}
}
