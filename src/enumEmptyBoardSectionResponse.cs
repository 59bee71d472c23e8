/// <summary>
/// Response to an empty board section: no deployment, partial deployment or full deployment.
/// </summary>
public enum enumEmptyBoardSectionResponse
{
	noDeployment,
	partialDeployment,
	fullDeployment
}
