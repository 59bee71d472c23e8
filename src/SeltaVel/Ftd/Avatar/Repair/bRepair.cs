/*
 * Shared logic for the avatar's repair arms. SetNumberOfArms must run first: it builds the per-arm
 * state and, for visual copies, looks up each arm's chain of piece transforms, its laser and its
 * mesh. Networked or local targeting calls assign a block and mark the arm active. RunFixedUpdate
 * then extends active arms toward their block and retracts idle ones, engaging the laser while an
 * arm's tip points close enough to its block. When not visual, every pose and laser method returns
 * early, so only state and length change.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.CSharp;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Repair
{
    class bRepair : MonoBehaviour, I_sRepair_cRepair
    {
        private bool _isVisual = false;

        public void SetNumberOfArms(bool areVisual, int i)
        {
            _isVisual = areVisual;
            numberOfArms = i;
            arms = new RepairArmStuff[i];
            FindArms(areVisual);
        }

        public void __Client_TargetBlock(int armIndex, NetworkViewID CNVID, Vector3 LP)
        {
            AllConstruct C = NetworkViewConverter.NVID2C(CNVID);

            if (C != null)
            {
                // The local position travels as a Vector3 and is cast to Vector3i to look the
                // block up in the construct.
                Vector3i change = (Vector3i)LP;

                Block block = C.AllBasicsRestricted.GetBlockViaLocalPosition(change);

                if (block != null)
                {
                    arms[armIndex].AssignBlock(block);
                    arms[armIndex].state = enumRepairArmState.active;
                }
                else
                {
                    AdvLogger.LogInfo("Could not find block to repair in the constructable",
                                      (LogOptions)128);
                }
            }
            else
            {
                AdvLogger.LogInfo("Could not find constructable on the block to repairs network view",
                                  (LogOptions)128);
            }
        }

        /// <summary>
        /// Same as the networked path, but the block is already in hand, so there is no lookup or
        /// logging.
        /// </summary>
        public void unnetworked_Client_TargetBlock(int armIndex, Block B)
        {
            arms[armIndex].AssignBlock(B);
            arms[armIndex].state = enumRepairArmState.active;
        }

        public void unnetworked_Client_Untarget(int armIndex)
        {
            __Client_Untarget(armIndex);
        }

        /// <summary>
        /// Clearing the target and going idle makes RunFixedUpdate retract the arm from the next
        /// step on.
        /// </summary>
        public void __Client_Untarget(int armIndex)
        {
            arms[armIndex].AssignBlock(null);
            arms[armIndex].state = enumRepairArmState.idle;
            DisengageLaser(armIndex);
        }

        public void RunFixedUpdate()
        {
            // Steps arms 0 and 1.
            for (int i = 0; i < 2; i++)
            {
                if (arms[i].state == enumRepairArmState.idle)
                {
                    // Idle arms retract at 0.1 units per second down to 0; from the initial 0.1
                    // this takes one second.
                    if (arms[i].length > 0)
                    {
                        arms[i].length = Mathf.Max(0, arms[i].length - 0.1f*Time.fixedDeltaTime);
                        ShrinkArm(i);
                    }
                }

                if (arms[i].state == enumRepairArmState.active)
                {
                    // A target that is missing, deleted or alive again releases the arm; continue
                    // skips the mesh toggle for this step.
                    if (arms[i].target == null || arms[i].target.IsAlive || arms[i].target.IsDeleted)
                    {
                        arms[i].state = enumRepairArmState.idle;
                        arms[i].target = null;
                        continue;
                    }
                    else
                    {
                        // distanceFromBlock comes from the previous ExtendToTarget call, so a
                        // freshly activated arm, still at 0, does not grow on its first step.
                        // Growth is 0.1 units per second up to 0.5, e.g. 4 seconds from 0.1.
                        // Non-visual arms never update it, so their length stays put.
                        if (arms[i].distanceFromBlock > 1)
                        {
                            arms[i].length = Mathf.Min(0.5f, arms[i].length + 0.1f*Time.fixedDeltaTime);
                        }

                        ExtendToTarget(i);
                    }
                }

                if (_isVisual)
                {
                    // Arms retracted to 0.02 or less are hidden.
                    if (arms[i].length <= 0.02f)
                    {
                        arms[i].mesh.enabled = false;
                    }
                    else
                    {
                        arms[i].mesh.enabled = true;
                    }
                }
            }
        }

        #region private methods

        /// <summary>
        /// Visual arms find their transforms by path under the child "repair arm". The attachment
        /// is A{i}, and each piece sits one level deeper, so arm 0's third piece is A0/1/2/3. The
        /// laser is under the last piece and the mesh is M{i}. Non-visual arms get bare state
        /// objects.
        /// </summary>
        protected void FindArms(bool visual)
        {
            if (visual)
            {
                int i = 0;
                int j = 0;

                Transform Arm = transform.FindInHierarchy("repair arm");

                for (i = 0; i < numberOfArms; i++)
                {
                    arms[i] = new RepairArmStuff();
                    arms[i].arms = new Transform[numberOfPieces];

                    string hierachyPath = "A" + i;

                    arms[i].attachment = Arm.Find(hierachyPath);

                    for (j = 0; j < numberOfPieces; j++)
                    {
                        hierachyPath = hierachyPath + "/" + (j + 1);

                        arms[i].arms[j] = Arm.Find(hierachyPath);
                    }

                    // EnsureComponent adds a RepairArmLaser if the laser object has none.
                    arms[i].laser = Arm.Find(hierachyPath + "/repair arm laser").gameObject.EnsureComponent<RepairArmLaser>();

                    arms[i].mesh = Arm.Find("M" + i).GetComponent<SkinnedMeshRenderer>();
                }
            }
            else
            {
                for (int i = 0; i < numberOfArms; i++)
                {
                    arms[i] = new RepairArmStuff();
                }
            }
        }

        /// <summary>
        /// Poses an idle arm: each piece in turn aims from the previous one toward a point 2 units
        /// above the avatar, in front while the length is over 0.2 and behind otherwise.
        /// </summary>
        protected void ShrinkArm(int arm)
        {
            if (!_isVisual) return;

            int i = 0;

            Vector3 targetPos;
            Transform attachment = arms[arm].attachment;
            Vector3 mypos = transform.position;
            Vector3 updir = transform.up;
            Vector3 frontdir = transform.forward;

            for (i = 0; i < numberOfPieces; i++)
            {
                var piece = arms[arm].arms[i];

                if (arms[arm].length > 0.2f)
                {
                    targetPos = (mypos + updir*2 + frontdir) - attachment.position;
                    targetPos = targetPos.normalized;
                }
                else
                {
                    targetPos = (mypos + updir*2 - frontdir) - attachment.position;
                    targetPos = targetPos.normalized;
                }

                // Each piece may turn at most 25 degrees from the direction its parent points,
                // against the parent's right axis. The extra 90-degree yaw lays the piece's own
                // negative right axis, which the next piece reads, along the aim.
                var startingRot = Quaternion.LookRotation(-attachment.right, Vector3.up);
                var targetRot = Quaternion.LookRotation(targetPos, Vector3.up);

                var finalRot = Quaternion.RotateTowards(startingRot, targetRot, 25)*Quaternion.Euler(0, 90, 0);

                // Eases toward the pose at rate 2 per second of fixed time; ExtendToTarget uses
                // 10.
                piece.rotation = Quaternion.Slerp(piece.rotation, finalRot, 2*Time.fixedDeltaTime);

                // Every piece after the first sits length units along its parent's negative right
                // axis, so length sets the spacing of the whole chain.
                if (i >= 1)
                {
                    piece.localPosition = -Vector3.right*arms[arm].length;
                }

                // Each piece becomes the reference for the next, chaining the bends along the arm.
                attachment = piece;
            }

            DisengageLaser(arm);
        }

        protected void ExtendToTarget(int arm)
        {
            if (!_isVisual) return;

            int i = 0;

            // Drops the arm back to idle if the target is missing or deleted.
            if (arms[arm].target == null || arms[arm].target.IsDeleted)
            {
                arms[arm].state = enumRepairArmState.idle;
                return;
            }

            Transform piece = null;
            Vector3 targetPos;
            Transform attachment = arms[arm].attachment;

            float finalAngle = 0;

            for (i = 0; i < numberOfPieces; i++)
            {
                piece = arms[arm].arms[i];
                // Each piece aims straight at the block from its parent, within the same 25-degree
                // bend limit as ShrinkArm.
                targetPos = (arms[arm].target.GameWorldPosition - attachment.position);
                targetPos = targetPos.normalized;

                var startingRot = Quaternion.LookRotation(-attachment.right, Vector3.up);
                var targetRot = Quaternion.LookRotation(targetPos, Vector3.up);

                var finalRot = Quaternion.RotateTowards(startingRot, targetRot, 25)*Quaternion.Euler(0, 90, 0);

                piece.rotation = Quaternion.Slerp(piece.rotation, finalRot, 10*Time.fixedDeltaTime);

                // Overwritten each loop, so afterwards it holds the last piece's remaining angle
                // to the block.
                finalAngle = Quaternion.Angle(startingRot, targetRot);

                if (i >= 1)
                {
                    piece.localPosition = -Vector3.right*arms[arm].length;
                }

                attachment = piece;
            }

            // The laser fires only while the tip points within 30 degrees of the block; otherwise
            // it is switched off.
            if (Mathf.Abs(finalAngle) < 30)
            {
                EngageLaser(arm);
            }
            else
            {
                DisengageLaser(arm);
            }

            // Measured from the tip piece; RunFixedUpdate reads it on the next step to decide
            // whether to keep extending.
            arms[arm].distanceFromBlock = (arms[arm].target.GameWorldPosition - piece.position).magnitude;
        }

        protected void EngageLaser(int arm)
        {
            if (!_isVisual) return;

            // RepairArmLaser.Update reads these two fields every frame to aim and show the beam.
            arms[arm].laser.engaged = true;
            arms[arm].laser.target = arms[arm].target;
        }

        protected void DisengageLaser(int arm)
        {
            if (!_isVisual) return;

            arms[arm].laser.engaged = false;
            arms[arm].laser.target = null;
        }

        #endregion

        private RepairArmStuff[] arms = null;
        /// <summary>
        /// Pieces per arm, used by FindArms, ShrinkArm and ExtendToTarget; the child paths must
        /// nest this many levels deep.
        /// </summary>
        private int numberOfPieces = 10;
        private int numberOfArms = 2;
    }
}
