/*
 * Tracks the player's state while their avatar is dead: a temporary orbit camera, the available
 * respawn and spectate points, and the actions that bring the avatar back. The constructor loads
 * both point sets, activates the camera and aims it at the transform where the avatar died,
 * closing the world map if it is open. Picking a respawn or spectate point moves the camera target
 * to that point. SpawnPressed respawns at the chosen point, and FinishWithCamera destroys the
 * temporary camera when it is no longer needed.
 */
using System;
using UnityEngine;
using SeltaVel.Effects.Cameras;
using SeltaVel.Core.Returns.PositionAndRotation;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Core.Types;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Core.Threading;

namespace SeltaVel.Ftd.Avatar.Respawning
{
    public class DeadAvatar
    {
        private void ActivateTemporaryCamera()
        {
            // Unity's bool conversion is false for a null or destroyed object, so a camera that
            // still exists is reactivated rather than copied again.
            if ((bool)_tempCam)
            {
                _tempCam.SetActive(true);
            }
            else
            {
                _tempCam = R_Avatars.JustOrbitCamera.InstantiateACopy().gameObject;
            }

            // The orbit settings are reapplied on every activation, whether the camera is new or
            // reused.
            _orbit = _tempCam.GetComponent<MouseOrbit>();
            _orbit.OperateRegardlessOfUiOptions = false;
            _orbit.distance = 30f;
        }


        public void FinishWithCamera()
        {
            if ((bool)_tempCam)
            {
                _tempCam.GetComponent<JustOrbitCamera>().DecoupleCamera();
                UnityEngine.Object.Destroy(_tempCam);
                _orbit = null;
            }
        }

        UnityEngine.GameObject _tempCam;
        MouseOrbit _orbit;
        public RespawnPoints RespawnPoints = new RespawnPoints();
        public SpectatorPoints SpectatePoints = new SpectatorPoints();
        public int _deaths;

        public DeadAvatar(Transform T)
        {
            _deaths++;
            RespawnPoints.GetRespawnPoints();
            SpectatePoints.GetSpectatePoints();
            ActivateTemporaryCamera();

            // This must follow ActivateTemporaryCamera, because that call is what assigns _orbit.
            _orbit.OrbitTarget = new PositionAndRotationReturnTransform(T);

            if (WorldMap.Instance.MenuActive)
            {
                WorldMap.Instance.DeactivateGui();
            }
        }

        public void DefaultSpawnPressed()
        {
            // The default spawn uses the instance's common reference frame and passes -1 for both
            // linked ids instead of a point's ids.
            Vector3d referenceFrame = InstanceSpecification.i.Header.CommonSettings.ReferenceFrame;

            RespawnManager.SpawnAt(referenceFrame, -1, -1);
        }

        public void SpawnPressed()
        {
            RespawnManager.SpawnAt(RespawnPoints.SelectedUniversePosition, RespawnPoints.SelectedPoint.LinkedId1, RespawnPoints.SelectedPoint.LinkedId2);

            // A force is played only when the point has one and the force manager returns OK for
            // it; otherwise the player just respawns.
            if (RespawnPoints.SelectedPoint.AssociatedForce != null)
            {
                if (ForceManager.Instance.CanIPlayForce(RespawnPoints.SelectedPoint.AssociatedForce) == enumForcePlayPermission.OK)
                {
                    ForcePlayingAndPulling.PlayForce(RespawnPoints.SelectedPoint.AssociatedForce, PlayPullRequestSource.Game);
                }
            }
        }

        public void SpawnPointSelected(int i)
        {
            // An index that does not exist is ignored, so both the selection and the camera target
            // stay as they were.
            if (RespawnPoints.Exists(i))
            {
                RespawnPoints.SelectedIndex = i;

                _orbit.OrbitTarget = new PositionAndRotationReturnUniverseReturnMainframe(RespawnPoints.SelectedUniversePositionReturn);
            }
        }

        public void SpectatePointSelected(int i)
        {
            if (SpectatePoints.Exists(i))
            {
                SpectatePoints.SelectedIndex = i;

                _orbit.OrbitTarget = new PositionAndRotationReturnUniverseReturnMainframe(SpectatePoints.SelectedUniversePositionReturn);
            }
        }

        public bool AllowSpawnWithoutSpawnPoint()
        {
            DesignerOptions designerOptions = InstanceSpecification.i.Header.CommonSettings.DesignerOptions;

            // By De Morgan this is true in the world editor, under MultiplayerDesigner or under
            // FullDesigner. For example, a non-editor game with FullDesigner passes through the
            // second clause.
            if (!(GAME_STATE.GetGameType() != enumGameType.worldeditor && designerOptions != DesignerOptions.MultiplayerDesigner) || designerOptions == DesignerOptions.FullDesigner)
            {
                return true;
            }
            return false;
        }

    }
}
