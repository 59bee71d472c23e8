
/// <summary>
/// Headless node base that adds a settable SteamStats reference for steam blocks.
/// </summary>
public abstract class HeadlessSteamNode : HeadlessNode {
	public SteamStats Stats { get; set; }

	protected HeadlessSteamNode(AllConstruct c, int maxComponentCount) : base(c, maxComponentCount) {
	}
}
