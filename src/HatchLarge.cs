/*
 * Animates a large hatch made of four carried pieces. Two inner pieces slide up and down, and two
 * outer pieces slide left and right. Positions are set once from the item's local centre in
 * InitHatchObjects, and UpdateHatchObjectPosition then interpolates each piece between its closed
 * and open positions. The outer pieces lead the inner pieces by MoveDelay.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using System.Collections.Generic;
using UnityEngine;

public class HatchLarge : HatchAbstract
{
	protected override int ConnectionType
	{
		get
		{
			return 6;
		}
	}

	protected ICarriedObjectReference InnerHatch1;
	protected ICarriedObjectReference InnerHatch2;
	protected ICarriedObjectReference OuterHatch1;
	protected ICarriedObjectReference OuterHatch2;

	/// <summary>
	/// Closed positions relative to the item's local centre: inner pieces sit 0.3 back along z, and
	/// outer pieces sit 0.05 forward.
	/// </summary>
	protected Vector3 InnerClosed;
	protected Vector3 OuterClosed;
	protected Vector3 Inner1Open;
	protected Vector3 Inner2Open;
	protected Vector3 Outer1Open;
	protected Vector3 Outer2Open;

	public override float OpeningTime
	{
		get
		{
			return 3.0f;
		}
	}

	protected static float MoveDelay
	{
		get
		{
			return 0.25f;
		}
	}

	protected override void InitHatchObjects()
	{
		Vector3 rootPosition = item.SizeInfo.LocalCenter;

		InnerClosed = new Vector3(rootPosition.x, rootPosition.y, rootPosition.z - 0.3f);
		OuterClosed = new Vector3(rootPosition.x, rootPosition.y, rootPosition.z + 0.05f);

		// Each open position is one unit from its closed position, in opposite directions for the
		// two pieces of a pair.
		Inner1Open = InnerClosed + Vector3.up;
		Inner2Open = InnerClosed + Vector3.down;
		Outer1Open = OuterClosed + Vector3.left;
		Outer2Open = OuterClosed + Vector3.right;

		// Carried objects 0 to 3 all start closed; the rotations of 180, 90 and -90 degrees about
		// z orient each piece towards its opening direction.
		InnerHatch1 = CarryThisWithUs(0, LevelOfDetail.medium);
		InnerHatch1.SetLocalPosition(InnerClosed);

		InnerHatch2 = CarryThisWithUs(1, LevelOfDetail.medium);
		InnerHatch2.SetLocalPosition(InnerClosed);
		InnerHatch2.SetLocalRotation(Quaternion.Euler(0, 0, 180));

		OuterHatch1 = CarryThisWithUs(2, LevelOfDetail.medium);
		OuterHatch1.SetLocalPosition(OuterClosed);
		OuterHatch1.SetLocalRotation(Quaternion.Euler(0, 0, 90));

		OuterHatch2 = CarryThisWithUs(3, LevelOfDetail.medium);
		OuterHatch2.SetLocalPosition(OuterClosed);
		OuterHatch2.SetLocalRotation(Quaternion.Euler(0, 0, -90));

		SetColor(color);
	}

	protected override void UpdateHatchObjectPosition(float openFraction)
	{
		// With MoveDelay 0.25, outer = min(0.75, f) / 0.75 and inner = max(f - 0.25, 0) / 0.75. At
		// f = 0.25, outer is 0.33 and inner is 0; at f = 0.75, outer is 1 and inner is 0.67; at f
		// = 1, both are 1.
		float fractionInner = Mathf.Max(openFraction - MoveDelay, 0) / (1 - MoveDelay);
		float fractionOuter = Mathf.Min(1 - MoveDelay, openFraction) / (1 - MoveDelay);

		InnerHatch1.SetLocalPosition(Vector3.Lerp(InnerClosed, Inner1Open, fractionInner));
		InnerHatch2.SetLocalPosition(Vector3.Lerp(InnerClosed, Inner2Open, fractionInner));

		OuterHatch1.SetLocalPosition(Vector3.Lerp(OuterClosed, Outer1Open, fractionOuter));
		OuterHatch2.SetLocalPosition(Vector3.Lerp(OuterClosed, Outer2Open, fractionOuter));
	}

	protected List<Color> _colors = new List<Color>();
    #region Color
    /// <summary>
    /// Passes the vertex count and the shared _colors list to MeshHelp.SetColorMesh, and applies
    /// the result as the mesh's vertex colours.
    /// </summary>
    private void SetColorOfObject(int i, ICarriedObjectReference carriedObject)
    {
        Mesh mesh = carriedObject.ObjectItself.GetComponent<MeshFilter>().mesh;
        Color col = GetColor(DontDisplayIf.Player);
        mesh.SetColors(MeshHelp.SetColorMesh(col, mesh.vertexCount, _colors));
    }
    #endregion
}
