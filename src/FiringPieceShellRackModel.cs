/// <summary>
/// Shell rack model used as a firing piece. It is always ready to load and holds one shell whenever
/// it has at least one intake.
/// </summary>
public class FiringPieceShellRackModel : ShellRackModel
{
	public override bool IsFiringPiece
	{
		get => true;
	}

	public FiringPieceShellRackModel(ShellRackData shellRackData) : base(shellRackData, float.PositiveInfinity, true)
	{
	}

	public override void SetDiameter(float diameter)
	{
		Diameter = diameter;
		ShellCapacity = (Intakes.Count > 0) ? 1 : 0;
	}

	public override bool ReadyToLoad
	{
		get => true;
	}
}
