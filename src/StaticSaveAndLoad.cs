/*
 * Holds static helpers that place a construct in the world and turn saved blueprints a quarter
 * turn about the vertical axis. MoveConstructableToPoint sets the rotation first, then shifts the
 * construct so that its origin block, or if there is none the centre of its used space, lands on
 * the frame position of a universe coordinate. Each RotateClockwise overload applies the same
 * 90-degree turn about Y to every block position and rotation, then to the local pose of each
 * sub-construct, and writes the result back. One overload edits the raw ES2 keys of a named file;
 * the other loads and saves a BlueprintFile.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using UnityEngine;

public class StaticSaveAndLoad
{
    public static void MoveConstructableToPoint(IMainConstructBlock C, Vector3d universePosition, Quaternion r)
    {
        if (C == null)
            return;
        // The rotation is assigned before the reference point is read, so the global conversion
        // below sees the new rotation.
        C.MainThreadRotation = r;
        Vector3 referencePosition;

        if (!C.OriginRestricted.OriginBlockExists())
            referencePosition = C.SafeLocalToGlobal(C.AllBasicsRestricted.GetCentreOfUsedSpace());
        else
            referencePosition = C.OriginRestricted.GetOriginBlockGlobalPosition();

        var geomPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
        // Moves by the gap between the reference point and the target. Example: reference at
        // (10,0,0) and target at (4,0,0) lowers the position by (6,0,0), so the reference ends on
        // the target.
        C.MainThreadPosition -= referencePosition - geomPosition;
    }

    public static void RotateClockwise(string name)
    {
        // Every key for this blueprint starts with this path plus "?tag=C0"; the suffixes added
        // below pick out single arrays inside the file.
        var path = Get.ProfilePaths.ConstructsDir().Append(string.Format("{0}.blueprint", (object)name)).ToString() + "?tag=C0";
        // Both block arrays must be present, otherwise the user hears the failure sound and
        // nothing is written.
        if (!ES2.Exists(path + "BLR") || !ES2.Exists(path + "BLP"))
        {
            GUISoundManager.GetSingleton().PlayFailure();
        }
        else
        {
            var positions = ES2.LoadArray<Vector3>(path + "BLP");
            var rotations = ES2.LoadArray<Quaternion>(path + "BLR");
            // The rotation array is indexed with the position array's length, so both arrays must
            // be the same length.
            var length = positions.Length;
            var rotation = Quaternion.Euler(0.0f, 90f, 0.0f);
            for (var index = 0; index < length; ++index)
            {
                positions[index] = rotation * positions[index];
                rotations[index] = rotation * rotations[index];
            }
            ES2.Save(positions, path + "BLP");
            ES2.Save(rotations, path + "BLR");
            // Sub-constructs are stored as SC0, SC1 and so on; the loop stops at the first index
            // without an LP key and never goes past SC99.
            for (var subIndex = 0; subIndex < 100; ++subIndex)
            {
                var subKey = path + "SC" + subIndex;
                if (!ES2.Exists(subKey + "LP"))
                    break;
                var localPosition = ES2.Load<Vector3>(subKey + "LP");
                var localRotation = ES2.Load<Quaternion>(subKey + "LR");
                localPosition = rotation * localPosition;
                localRotation = rotation * localRotation;
                ES2.Save(localPosition, subKey + "LP");
                ES2.Save(localRotation, subKey + "LR");
            }
        }
    }

    public static void RotateClockwise(BlueprintFile file)
    {
        if (!file.Exists)
            return;
        var blueprint = file.Load(true);
        var length = blueprint.BLP.Length;
        var tetraRotation = Quaternion.Euler(0.0f, 90f, 0.0f);
        for (var index = 0; index < length; ++index)
        {
            blueprint.BLP[index] = tetraRotation * blueprint.BLP[index];
            // Block rotations are stored as indices here, so each one is turned into a quaternion,
            // rotated, and turned back into an index.
            blueprint.BLR[index] = Quats.QuaternionToIndex(tetraRotation * Quats.IndexToQuaternion(blueprint.BLR[index]));
        }
        // Only the sub-constructs the blueprint reports as directly on it get their local pose
        // rotated here.
        for (var index = 0; index < blueprint.GetNumberOfSubConstructablesDirectlyOnThisBlueprint(); ++index)
        {
            var childBlueprint = blueprint.GetSubConstructableDirectlyOnThisBlueprint(index);
            childBlueprint.LocalPosition = tetraRotation * childBlueprint.LocalPosition;
            childBlueprint.LocalRotation = tetraRotation * childBlueprint.LocalRotation;
        }
        file.Save(blueprint);
    }
}
