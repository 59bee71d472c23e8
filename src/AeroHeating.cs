/*
 * Turns a construct's drag force, given on its local axes, into heat on six heat sources, one for
 * each face. The constructor creates each DragHeating source and registers it with the main
 * construct's hot-object list. AddHeating then takes the drag vector and, for each axis, uses the
 * sign to pick one of the two opposing sources. It sets that source's heating rate from the size
 * of the force.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class AeroHeating
{
	/// <summary>
	/// Static, so every instance shares the one localisation file loaded by the static constructor.
	/// </summary>
	public static ILocFile _locFile;

	private DragHeating _hotFront;

	private DragHeating _hotBack;

	private DragHeating _hotLeft;

	private DragHeating _hotRight;

	private DragHeating _hotUp;

	private DragHeating _hotDown;

	private AllConstruct _c;

	static AeroHeating()
	{
		_locFile = Loc.GetFile("Modules_PlatformPhysics_AeroHeating");
	}

	/// <summary>
	/// Each call updates exactly one of the two opposing sources per axis; the other keeps its
	/// previous rate and gets no usage. Example: drag (0, 0, -50) sets the front rate to 50 ×
	/// DragHeatCoefficient, while x = 0 and y = 0 fall to the else branches, so left and down get a
	/// rate of 0 and still receive usage.
	/// </summary>
	public void AddHeating(Vector3 localDragForces)
	{
		// A negative z heats the front source; the value is negated so the rate stays
		// non-negative.
		if (localDragForces.z < 0f)
		{
			_hotFront.TemperatureIncreaseUnderFullUsagePerSecond = -localDragForces.z * DetectionConstants.DragHeatCoefficient;
			_hotFront.AddUsage(1f);
		}
		else
		{
			_hotBack.TemperatureIncreaseUnderFullUsagePerSecond = localDragForces.z * DetectionConstants.DragHeatCoefficient;
			_hotBack.AddUsage(1f);
		}
		// A negative x heats the right source and a positive or zero x heats the left one.
		if (localDragForces.x < 0f)
		{
			_hotRight.TemperatureIncreaseUnderFullUsagePerSecond = -localDragForces.x * DetectionConstants.DragHeatCoefficient;
			_hotRight.AddUsage(1f);
		}
		else
		{
			_hotLeft.TemperatureIncreaseUnderFullUsagePerSecond = localDragForces.x * DetectionConstants.DragHeatCoefficient;
			_hotLeft.AddUsage(1f);
		}
		// A negative y heats the topside source and a positive or zero y heats the underside.
		if (localDragForces.y < 0f)
		{
			_hotUp.TemperatureIncreaseUnderFullUsagePerSecond = -localDragForces.y * DetectionConstants.DragHeatCoefficient;
			_hotUp.AddUsage(1f);
		}
		else
		{
			_hotDown.TemperatureIncreaseUnderFullUsagePerSecond = localDragForces.y * DetectionConstants.DragHeatCoefficient;
			_hotDown.AddUsage(1f);
		}
	}

	/// <summary>
	/// Must run before AddHeating, because the six sources are only assigned here, and it needs
	/// c.Main.HotObjects to exist. Front, right and up use RightUpFrontWeighting, and back, left
	/// and down use LeftDownBackWeighting, each on its own single axis. All six share a cooling
	/// fraction of 0.1 and a total-temperature weighting of 0.2.
	/// </summary>
	public AeroHeating(AllConstruct c)
	{
		_c = c;
		_hotFront = new DragHeating(_locFile.Get("String_FrontAerodynamicHeating", "Front aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			RightUpFrontWeighting = new Vector3(0f, 0f, 1f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotFront);
		_hotBack = new DragHeating(_locFile.Get("String_RearAerodynamicHeating", "Rear aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			LeftDownBackWeighting = new Vector3(0f, 0f, 1f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotBack);
		_hotRight = new DragHeating(_locFile.Get("String_RightAerodynamicHeating", "Right aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			RightUpFrontWeighting = new Vector3(1f, 0f, 0f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotRight);
		_hotLeft = new DragHeating(_locFile.Get("String_LeftAerodynamicHeating", "Left aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			LeftDownBackWeighting = new Vector3(1f, 0f, 0f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotLeft);
		_hotUp = new DragHeating(_locFile.Get("String_TopsideAerodynamicHeating", "Topside aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			RightUpFrontWeighting = new Vector3(0f, 1f, 0f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotUp);
		_hotDown = new DragHeating(_locFile.Get("String_UndersideAerodynamicHeating", "Underside aerodynamic heating", true))
		{
			CoolingFractionPerSecond = 0.1f,
			LeftDownBackWeighting = new Vector3(0f, 1f, 0f),
			TotalTemperatureWeighting = 0.2f
		};
		_c.Main.HotObjects.AddHotObject(_hotDown);
	}
}
