// Replacement for the framework's IDataVector, written from its callers.
namespace SeltaVel.Core.JsonPlus.Converters
{
	/// <summary>An object whose state is one array of values, saved and loaded as that array.</summary>
	public interface IDataVector<T>
	{
		/// <summary>The live array of values.</summary>
		T[] Data { get; set; }

		/// <summary>Called after Data has been loaded, to bring the values up to date.</summary>
		void OnDeserialized();
	}
}
