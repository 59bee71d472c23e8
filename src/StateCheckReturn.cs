/*
 * Tracks one warning state with its message and a countdown, measured from when the warning was
 * first issued until its deletion time.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Widgets;

public class StateCheckReturn
{
	public int TimeTillDeletion
	{
		get
		{
			// The result is the duration minus the time since issue, converted by
			// Rounding.FloatToInt. For example, 10 minus 3.6 elapsed is 6.4 before conversion, and
			// the value goes negative once the duration has passed.
			return Rounding.FloatToInt(this._warningDuration - this._warningIssueTime.Since);
		}
	}

	public string MessageWithTime
	{
		get
		{
			return StateCheckReturn._composer.Make(this._message, this.TimeTillDeletion);
		}
	}

	public void NullWarning()
	{
		this.State = StateCheck.Okay;
		this._warningIssueTime.Unset();
	}

	public void MakeWarning(StateCheck state, string description, float duration = 10f)
	{
		this.State = state;
		this._message = description;
		// A repeated warning keeps the original issue time, so its countdown does not restart;
		// only NullWarning clears that time.
		if (this._warningIssueTime.NeverSet())
		{
			this._warningIssueTime.Now();
		}
		this._warningDuration = duration;
	}

	private string _message = string.Empty;

	private float _warningDuration = 10f;

	private readonly GameTime _warningIssueTime = new GameTime();

	public StateCheck State { get; private set; } = StateCheck.Okay;

	private static StringComposerMultiple<int> _composer = new StringComposerMultiple<int>();
}
