// Stand-in for the engine's Cubemap, written from its callers: holds its size, renders nothing.
using System;

namespace UnityEngine
{
	public class Cubemap : Texture
	{
		public Cubemap()
		{
		}

		public Cubemap(int width, TextureFormat format, bool mipChain)
		{
			m_Width = width;
			m_Height = width;
			this.format = format;
		}

		public TextureFormat format { get; set; }

		public void Apply()
		{
		}
	}
}
