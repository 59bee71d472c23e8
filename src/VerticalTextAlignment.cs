/// <summary>
/// Three vertical alignments, Top 0, Center 1 and Bottom 2, so the default is Top.
/// </summary>
public enum VerticalTextAlignment
{
	Top,
	Center,
	Bottom
}
