// Stand-in for the engine's ResourceRequest, written from its callers: done at once.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		private readonly Object m_Asset;

		internal ResourceRequest(Object asset)
		{
			m_Asset = asset;
		}

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
