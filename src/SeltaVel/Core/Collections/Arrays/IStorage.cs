using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// Values kept at whole-number positions in 3D. Reading a position that holds nothing gives the
	/// default value.
	/// </summary>
	public interface IStorage<T>
	{
		T Read(Vector3i position);

		T Read(int x, int y, int z);

		bool TryRead(Vector3i position, out T value);

		bool TryRead(int x, int y, int z, out T value);

		void Write(Vector3i position, T value);

		void Write(int x, int y, int z, T value);

		void RemoveAt(Vector3i position);

		void RemoveAt(int x, int y, int z);

		/// <summary>
		/// Empties every position.
		/// </summary>
		void Clear();

		/// <summary>
		/// Empties every position but keeps the room already made, for quick reuse.
		/// </summary>
		void ClearLowestLevel();
	}
}
