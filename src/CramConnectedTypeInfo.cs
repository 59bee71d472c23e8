/// <summary>
/// Connection record adding five integer counters, each starting at zero.
/// </summary>
public class CramConnectedTypeInfo : ConnectedTypeInfo
{
    public int compactors = 0;
    public int fragMaterials = 0;
    public int expMaterials = 0;
    public int empMaterials = 0;
    public int hardenerMaterials = 0;
}
