/// <summary>
/// Named values of the data type id of an ACB condition or action (ACB_DataValue.DataTypeId).
/// </summary>
public static class ACB_DataTypeId
{
	/// <summary>
	/// No data type chosen yet: the id a data value starts with, which has nothing to configure.
	/// </summary>
	public const int NoConfiguration = -1;
}
