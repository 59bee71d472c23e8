namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// Whole numbers kept at whole-number positions in 3D; a position never written reads as 0.
	/// </summary>
	public class ThreeDIntDictionary : ThreeDDictionary<int>
	{
		public ThreeDIntDictionary(int capacity) : base(capacity)
		{
		}
	}
}
