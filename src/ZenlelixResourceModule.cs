/*
 * Exposes a quantity and a maximum kept in a ConstructableSpecialInfo through the
 * ResourceLevelAbstract members. The constructor records which two enum slots, cast to int, hold
 * those values. Every getter and setter reads or writes through LimitToZero on the matching slot.
 * Quantity, fQuantity and Maximum therefore share the stored values rather than keeping their own.
 * CleanUp drops the reference and returns null.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.ConstructSpecialInfo;

public class ZenlelixResourceModule : ResourceLevelAbstract {
	private readonly int _iQuantity;
	private readonly int _iMaximum;

	private ConstructableSpecialInfo _zenlelix;

	public ZenlelixResourceModule( enumResourceType type, ConstructableSpecialInfo zenlelix, enumConstructableSpecialInfo eQuantity, enumConstructableSpecialInfo eMaximum ) {
		Type       = type;
		_iQuantity = (int) eQuantity;
		_iMaximum  = (int) eMaximum;
		_zenlelix       = zenlelix;
	}

	public override IResourcePacket CleanUp() {
		_zenlelix = null;
		return null;
	}

	public override enumResourceType Type { get; set; }

	public override double Quantity {
		get => _zenlelix.LimitToZero( _iQuantity );
		// The double is narrowed to float before being stored.
		set => _zenlelix.LimitToZero( _iQuantity, (float) value );
	}

	public override float fQuantity {
		get => _zenlelix.LimitToZero( _iQuantity );
		set => _zenlelix.LimitToZero( _iQuantity, value );
	}

	public override float Maximum {
		get => _zenlelix.LimitToZero( _iMaximum );
		set => _zenlelix.LimitToZero( _iMaximum, value );
	}

	public override string ToString() {
		// Formats as quantity and maximum separated by a slash.
		return Quantity.ToLargeReadable() + "/" + Maximum.ToLargeReadable();
	}
}
