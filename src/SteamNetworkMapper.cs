/// <summary>
/// Delays and performs steam network remapping. RequestSteamNetworkMapping sets a five-frame
/// countdown that ShouldRunMappingNow decrements once per call and reports as due when it reaches
/// zero; from int.MinValue it never counts down. RunMappingNow then gives each boiler whose stats
/// are missing or older than the current frame its own fresh SteamStats.
/// </summary>
public class SteamNetworkMapper {
	private int FramesUntilMapping { get; set; } = int.MinValue;
	public bool IsInitialMappingRequested => FramesUntilMapping > -2;

	public const int NETWORK_MAPPING_FRAME_DELAY = 5;

	public bool ShouldRunMappingNow() {
		if (FramesUntilMapping >= 0)
			FramesUntilMapping--;

		return FramesUntilMapping == 0;
	}

	public void RequestSteamNetworkMapping() {
		FramesUntilMapping = NETWORK_MAPPING_FRAME_DELAY;
	}
	public void RunMappingNow(SteamBoilerNodeSet boilers, ulong currentFrame) {
        var stats = new SteamStats(currentFrame);

		for (var i = 0; i < boilers.Nodes.Count; i++) {
			var boiler = boilers.Nodes[i];
			var nodeStats = boiler.GoverningBlock.Stats;
			if (nodeStats == null || nodeStats.FrameCreated < currentFrame) {
				// Do not create a new set of stats per node
				if (i != 0)
					stats = new SteamStats(currentFrame);

				boiler.AttachStats(stats);
			}
		}
	}
}
