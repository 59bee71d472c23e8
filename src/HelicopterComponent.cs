/*
 * Base for the parts attached to a heliblade spinner. Rather than drawing itself, each part adds
 * its mesh, and the mesh of any decoration on its cell, to the governing spinner's combined mesh
 * at the pose its feeler hands down. Once linked, a part passes Q interaction on to that spinner.
 * ComponentStart must run before FeelerFlowDown, which uses the mesh info it builds.
 */
using System.Collections.Generic;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class HelicopterComponent : BlockComponent<HeliSpinnerNode, HeliSpinnerFeeler, HeliSpinnerConnectedTypeInfo>
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    private MeshInfo _ourMeshInfo;

    static HelicopterComponent()
    {
        HelicopterComponent._locFile = Loc.GetFile("Heli_Component");
    }

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Built once here and only repositioned on each feeler pass; the colour follows this
        // block.
        _ourMeshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
        {
            Mesh = ChunkStuff.Mesh,
            Color = new ColorReturnBlock(this),
            TimeOutDelay = 3f,
            ObjToRender = this
        };
    }

    public override void FeelerFlowDown(HeliSpinnerFeeler feeler)
    {
        _ourMeshInfo.SetAdjPosAndRot(feeler.MeshMakerPosition, feeler.MeshMakerRotation, true);
        Node.GoverningBlock.MeshMaker.Add(_ourMeshInfo);
        if (GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(LocalPosition, out List<Decoration> list))
        {
            foreach (Decoration decoration in list)
            {
                MeshInfo meshInfo = decoration.GetMeshInfo();
                // Decorations with no mesh are skipped; the rest get the same pose as the part.
                if (meshInfo == null) continue;
                meshInfo.SetAdjPosAndRot(feeler.MeshMakerPosition, feeler.MeshMakerRotation, true);
                Node.GoverningBlock.MeshMaker.Add(meshInfo);
            }
        }
    }

    public override void Secondary(Transform T)
    {
        // Unlinked parts ignore the interaction.
        if (LinkedUp)
        {
            Node.GoverningBlock.Secondary(T);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        if (LinkedUp)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the connected heliblade control system", true));
        }
    }
}
