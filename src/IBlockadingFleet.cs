using SeltaVel.Core.Id;

/// <summary>
/// Minimal fleet view used for blockades; Name may be null, so callers must check before use.
/// </summary>
public interface IBlockadingFleet
{
    /// <summary>
    /// The faction who own the fleet
    /// </summary>
    ObjectId FactionId { get; }

    /// <summary>
    /// May be null
    /// </summary>
    string Name { get; }

    bool Deleted { get; }

    bool IsAPlayerTeam { get; }

}
