/*
 * Holds 32 connection-type flags plus an outgoing direction; feelers inherit it to carry which
 * connection types they allow.
 */
using SeltaVel.Core.Types;

public class ConnectionTypes : IConnectionTypes
{
	public int ConnectionTypeCount
	{
		get
		{
			return this._connectionTypes.Length;
		}
	}

	public bool Connection(int type)
	{
		// A type of -1 always connects. Other indexes must lie in 0 to 31 or the array access
		// throws.
		return type == -1 || this._connectionTypes[type];
	}

	public void SetConnection(int type)
	{
		this._connectionTypes[type] = true;
	}

	public void SetNoConnection(int type)
	{
		this._connectionTypes[type] = false;
	}

	/// <summary>
	/// Clears all 32 flags, matching the array size set in the constructor.
	/// </summary>
	public void WipeConnections()
	{
		for (int i = 0; i < 32; i++)
		{
			this._connectionTypes[i] = false;
		}
	}

	public Vector3i LocalOutDirection { get; set; }

	public ConnectionTypes()
	{
		this._connectionTypes = new bool[32];
	}

	public bool[] _connectionTypes;
}
