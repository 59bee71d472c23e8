namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// Values kept at whole-number positions in 2D. Reading a position that holds nothing gives the
	/// default value.
	/// </summary>
	public interface IStorageTwoD<T>
	{
		T Read(int x, int y);

		bool TryRead(int x, int y, out T value);

		void Write(int x, int y, T value);

		void Clear();

		void ClearLowestLevel();
	}
}
