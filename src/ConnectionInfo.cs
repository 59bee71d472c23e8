/*
 * Records which ammo controller a block is linked to. It stores the controller's local position
 * and a connection level rather than the object itself. The Controller getter resolves the stored
 * position to the nearest ammo controller, and the setter turns a controller back into position
 * and level.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;


public class ConnectionInfo : PrototypeSystem
{
	[LocalVariableScraped(0U, "###APS_ConnectionInfo.Attribute_ConnectionPosition", "The connection position", "The position")]
	public Var<Vector3i> LocalPosition { get; set; } = new Var<Vector3i>(new Vector3i(-999, -999, -999));[LocalVariableScraped(1U, "###APS_ConnectionInfo.Attribute_ConnectionLevel", "The connection level", "The level")]
	public Var<int> ConnectionLevel { get; set; } = new Var<int>(-1);public static ILocFile _locFile = Loc.GetFile("APS_ConnectionInfo");

	/// <summary>
	/// This construct is used both for lookups and, through IsMain and iMain, for choosing the
	/// connection level.
	/// </summary>
	public IAllConstructBlock _construct;

	private AdvAmmoController _controller;

	private bool _controllerDirty { get; set; }

	public ConnectionInfo(uint i) : base(i)
	{
	}

	public override void SomethingChanged(ChangeResponseType type)
	{
		base.SomethingChanged(type);
		// Any change to the stored values marks the cached controller as stale for the next read
		// of Controller.
		_controllerDirty = true;
	}

	public AdvAmmoController Controller
	{
		get
		{
			// With level 0 the lookup runs on this construct. With level 1 it runs on the main
			// construct. Any other level, such as the unlinked -1, leaves the cached value as it
			// is.
			if (_controllerDirty)
			{
				if (ConnectionLevel == 0)
				{
					_controller = _construct.CalculationRestricted.GetClosestAmmoController(LocalPosition);
				}
				else if (ConnectionLevel == 1)
				{
					_controller = _construct.iMain.CalculationRestricted.GetClosestAmmoController(LocalPosition);
				}
			}
			return _controller;
		}
		set
		{
			// Null resets both fields to their unlinked defaults: position (-999,-999,-999) and
			// level -1.
			if (value == null)
			{
				LocalPosition.Us = new Vector3i(-999, -999, -999);
				ConnectionLevel.Us = -1;
				_controller = null;
			}
			else
			{
				int connectionLevel = 0;
				// Level 1 is chosen only when this construct is not main and the controller has no
				// SubConstruct. Every other case stays at level 0.
				if (!_construct.IsMain && value.SubConstruct == null)
				{
					connectionLevel = 1;
				}
				ConnectionLevel.Us = connectionLevel;
				LocalPosition.Us = value.LocalPosition;
			}
		}
	}
}
