/*
 * Cuts the string when it is constructed and on every write through Us; a null value passes
 * through unchanged.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A string cut to at most MaxLength characters.
	/// </summary>
	public class VarString : Var<string>
	{
		public int MaxLength { get; }

		public VarString(string initial, int maxLength = 255) : base(initial)
		{
			MaxLength = maxLength;
			// MaxLength is set first because Cut reads it; with the default limit, a 300-character
			// initial value keeps its first 255 characters.
			_us = Cut(initial);
		}

		public override string Us
		{
			get { return base.Us; }
			set { base.Us = Cut(value); }
		}

		private string Cut(string value)
		{
			if (value != null && value.Length > MaxLength)
			{
				return value.Substring(0, MaxLength);
			}
			return value;
		}
	}
}
