/// <summary>
/// A single callback that reports that a component has changed.
/// </summary>
public interface IMxChanged
{
	void ComponentChanged();
}
