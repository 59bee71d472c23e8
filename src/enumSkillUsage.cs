/// <summary>
/// Where a skill is used: on the client or on the server.
/// </summary>
public enum enumSkillUsage
{
	client,
	server
}
