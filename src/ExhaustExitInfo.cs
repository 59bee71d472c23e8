/// <summary>
/// Carries one airflow modifier value for an exhaust exit.
/// </summary>
public class ExhaustExitInfo
{
	public float AirflowModifier { get; set; }
}
