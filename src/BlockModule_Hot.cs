using SeltaVel.Core.Timing;

/// <summary>
/// The heat of one block (a jet, a light, a shield projector, a decoy...). The block adds usage as
/// it works and the construct's hot object manager cools it every frame once it is registered.
/// </summary>
public class BlockModule_Hot : HotObjectAbstract
{
	/// <summary>
	/// Fraction of the temperature lost per second, on top of the normal cooling, while the block is
	/// in water.
	/// </summary>
	private const float WaterCoolingFractionPerSecond = 0.5f;

	public BlockModule_Hot(Block block)
	{
		Block = block;
	}

	/// <summary>
	/// Heats the block as if it ran at full usage for this frame.
	/// </summary>
	public void AddUsage()
	{
		AddUsage(1f);
	}

	/// <summary>
	/// Called each frame the block is at or below the water level.
	/// </summary>
	public void WaterCooling()
	{
		Temperature *= 1f - GameTimer.Instance.DeltaTimeCache * WaterCoolingFractionPerSecond;
	}
}
