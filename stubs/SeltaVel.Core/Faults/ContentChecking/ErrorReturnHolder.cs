// Replacement for the framework's ErrorReturnHolder (the problems found in a check of game content), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Faults.ContentChecking
{
	public class ErrorReturnHolder
	{
		public List<ErrorReturn> Errors { get; } = new List<ErrorReturn>();

		public int Count => Errors.Count;

		public void AddError(ErrorReturn error)
		{
			Errors.Add(error);
		}

		/// <summary>Adds the problems of another check to these.</summary>
		public ErrorReturnHolder Combine(ErrorReturnHolder other)
		{
			if (other != null)
			{
				Errors.AddRange(other.Errors);
			}
			return this;
		}
	}
}
