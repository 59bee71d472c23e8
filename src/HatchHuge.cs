/*
 * Defines a hatch with two inner panels carried along with the block. Both start at the item's
 * mesh centre and slide 1.1 units apart vertically over a 3 s opening, after a quarter of the
 * opening fraction has passed. Feeler access uses the same-rotation, same-position rule as the
 * gantries.
 */
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using UnityEngine;

public class HatchHuge : HatchAbstract
{
    protected ICarriedObjectReference InnerHatch1;
    protected ICarriedObjectReference InnerHatch2;

    protected Vector3 InnerClosed;
    protected Vector3 Inner1Open;
    protected Vector3 Inner2Open;
	protected List<Color> _colors = new List<Color>();

    protected override int ConnectionType
    {
        get { return 11; }
    }

    public override float OpeningTime => 3f;

    protected static float MoveDelay => 0.25f;

    /// <summary>
    /// Both panels start at the closed point, and the second is turned 180° about Z so that it
    /// mirrors the first. SetColor runs after both exist.
    /// </summary>
    protected override void InitHatchObjects()
    {
        var mesh = item.SizeInfo.LocalCenter;

        InnerClosed = new Vector3(mesh.x, mesh.y, mesh.z);
        Inner1Open = InnerClosed + new Vector3(0, 1.1f, 0);
        Inner2Open = InnerClosed + new Vector3(0, -1.1f, 0);

        InnerHatch1 = CarryThisWithUs(0);
        InnerHatch1.SetLocalPosition(InnerClosed);

        InnerHatch2 = CarryThisWithUs(1);
        InnerHatch2.SetLocalPosition(InnerClosed);
        InnerHatch2.SetLocalRotation(Quaternion.Euler(0, 0, 180));

        SetColor(color);
    }

    /// <summary>
    /// An open fraction of 0.25 or less leaves the panels closed. For example, 0.625 gives (0.625 −
    /// 0.25) / 0.75 = 0.5, putting each panel 0.55 from the centre, and 1 gives the full 1.1.
    /// </summary>
    protected override void UpdateHatchObjectPosition(float openFraction)
    {
        var movingFraction = Mathf.Max(openFraction - MoveDelay, 0) / (1 - MoveDelay);

        InnerHatch1.SetLocalPosition(Vector3.Lerp(InnerClosed, Inner1Open, movingFraction));
        InnerHatch2.SetLocalPosition(Vector3.Lerp(InnerClosed, Inner2Open, movingFraction));
    }

    /// <summary>
    /// Recolours every vertex of the carried object's mesh with this block's colour, using _colors
    /// as the buffer.
    /// </summary>
    private void SetColorOfObject(int i, ICarriedObjectReference carriedObject)
    {
        // Fix color
        var filter = carriedObject.ObjectItself.GetComponent<MeshFilter>();
        var mesh = filter.mesh;
        var color = GetColor(DontDisplayIf.Void);
        mesh.SetColors(MeshHelp.SetColorMesh(color, mesh.vertexCount, _colors));
    }

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
    {
        // Requires feeler to be directly above
        if (Feeler.lastLaunchPad.LocalRotation != LocalRotation
            || Feeler.ArrayPoint != LocalPosition)
        {
            return false;
        }

        return base.CheckAccessToFeeler(Feeler);
    }
}
