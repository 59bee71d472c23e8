/// <summary>
/// Three aim point choices: random at 0 as the default, then cluster and hot.
/// </summary>
public enum enumAimpointSelection
{
	random,
	cluster,
	hot
}
