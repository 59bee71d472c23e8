/// <summary>
/// Retro-reflection detector state: an active flag, the field of regard, and an above-water check.
/// </summary>
public interface IRetroReflectable
{
	bool IsActive { get; }

	DetectionFieldOfRegard GetFieldOfRegardInfo();

	bool IsDetectorAbovewater();
}
