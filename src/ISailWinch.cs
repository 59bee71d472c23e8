/// <summary>
/// Two commands that winch a sail in or out.
/// </summary>
public interface ISailWinch
{
	void WinchIn();

	void WinchOut();
}
