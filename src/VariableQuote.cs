/*
 * Holds a float value stamped with the game time it was quoted. It stays valid until the cached
 * game time reaches the quote time plus ValidityDuration, and that duration is read live on each
 * check.
 */
using SeltaVel.Core.Timing;

public class VariableQuote
{
	public float Variable { get; set; }
	public float ValidityDuration { get; set; }

	private float _quotationTime;

	public bool IsValid
	{
		get { return GameTimer.Instance.TimeCache < (_quotationTime + ValidityDuration); }
	}

	public VariableQuote(float quote, float validity)
	{
		Variable = quote;
		ValidityDuration = validity;
		_quotationTime = GameTimer.Instance.TimeCache;
	}
}
