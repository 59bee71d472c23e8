/*
 * Tracks gas amount and pressure for one stretch of exhaust, along with the components that
 * consume it. New values are staged in NewGasAmount and NewPressure, then committed together by
 * UpdateToNewPressures.
 */
using System.Collections.Generic;

public class ExhaustSection
{
	public float GasAmount { get; set; }

	public float Pressure { get; set; }

	public int Version { get; set; }

	public float NewGasAmount { get; set; }

	public float NewPressure { get; set; }

	public List<ExhaustComponent> Consumers { get; } = new List<ExhaustComponent>();

	public ExhaustSection(ExhaustComponent exhaust = null)
	{
		if (exhaust != null)
		{
			this.Consumers.Add(exhaust);
		}
	}

	public void UpdateToNewPressures(int ExhaustVersion)
	{
		// A section already committed for this version is skipped, so a second call with the same
		// version cannot overwrite the committed values with the zeros left in the staging fields.
		if (this.Version == ExhaustVersion)
		{
			return;
		}
		this.Pressure = this.NewPressure;
		this.GasAmount = this.NewGasAmount;
		this.NewPressure = 0f;
		this.NewGasAmount = 0f;
		this.Version = ExhaustVersion;
	}
}
