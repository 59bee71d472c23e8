using SeltaVel.Blocks;

/// <summary>
/// Minimal definition of a clipboard. The default is a single item cross design clipboard. i.e. it can only save and
/// load a single default value for use accross multiple designs. 
/// </summary>
public abstract class AbstractClipboard<T>
{
    /// <summary>
    /// Static per closed type T, so this flag is shared by every clipboard of the same T. Loading
    /// does nothing until a save has happened.
    /// </summary>
    public static bool DefaultSaved = false;
    protected abstract void _SaveAsDefault(T t);
    protected abstract void _LoadDefault(T t);

    public void SaveAsDefault(T t)
    {
        DefaultSaved = true;
        _SaveAsDefault(t);
    }

    public void LoadDefault(T t)
    {
        if (DefaultSaved)
            _LoadDefault(t);
    }
}
