/*
 * Runs a shrinking-zone match around the instance's reference frame. Begin spawns a copy of the
 * battle shield there and registers Update, and OnExit destroys that copy and unregisters. Each
 * update shrinks the radius from 5000 to 25 across MatchLength of game time. Once _damageTimer
 * passes 1, every constructable outside the radius shows a shield impact, and off the client one
 * random live block is damaged. Once _lootSpawnTimer passes 5, a resource dump appears at a random
 * point inside the radius, also off the client.
 */
using System;
using SeltaVel.Core;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Text;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Shields;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.CustomCode
{
    public class RattleBoyaleScript : AbstractCustomCode
    {
        Shield shield;
        
        public override void Begin()
        {
            base.Begin();
            
            shield = R_Gameplay.BattleShield.InstantiateACopy();
            shield.Scale(5000f);
            shield.PositionUsingUniversalPosition(InstanceSpecification.i.Header.CommonSettings.ReferenceFrame, Quaternion.identity);
            
            GameEvents.UpdateEvent.RegWithEvent(Update);
        }

        public override void OnExit()
        {
            UnityEngine.Object.Destroy(shield.gameObject);
            
            GameEvents.UpdateEvent.UnregWithEvent(Update);
            
            base.OnExit();
        }

        float MatchLength = 600;

        GameTime _damageTimer = new GameTime();
        GameTime _lootSpawnTimer = new GameTime();

        private void Update(ITimeStep obj)
        {
            // With clamping, any game time past MatchLength keeps the radius at 25. Halfway, at
            // 300, a straight-line blend gives 5000 + (25 − 5000) × 0.5 = 2512.5.
            float shieldRadius = Interp.TwoPointsClamped(0f, MatchLength, 5000f, 25f, GameTimer.Instance.GameTime);

            // Scale is given twice the radius here, the shield's full width.
            shield.Scale(shieldRadius * 2f);

            Vector3d centre = InstanceSpecification.i.Header.CommonSettings.ReferenceFrame;
            
            
            if (_damageTimer.Since > 1)
            {
                _damageTimer.Now();
                
                foreach (var constructable in StaticConstructablesManager.constructables)
                {
                    // The centre of mass is in frame space, so it is turned into a universal
                    // position before being compared with the universal centre.
                    Vector3d pos =
                        PlanetList.MainFrame.FramePositionToUniversalPosition(constructable.CentreOfMass);

                    Vector3d delta = pos - centre;

                    double distanceToCentre = delta.magnitude;
                    if (distanceToCentre > shieldRadius)
                    {
                        // Only non-client code applies damage, while the impact effect below runs
                        // on every machine.
                        if (Net.NotClient)
                        {
                            Block target = constructable.AllBasics.AliveAndDead.GetRandomBlock(t => t.IsAlive);

                            if (target != null)
                            {
                                var damageDescription = new SeltaVel.Ftd.DamageModels.KineticDamageDescription(constructable.GetGunnerReward(), 5000f, 20f, false);

                                constructable.Collisions.ApplyDamageBlock(damageDescription, target);
                            }
                        }

                        // The offset is capped at shieldRadius, so the impact appears on the
                        // shield surface in the constructable's direction.
                        Vector3d impactPosInFrame = centre + (delta.ToSingle().UpperLimitOnDistance(shieldRadius));

                        shield.Impact(PlanetList.MainFrame.UniversalPositionToFramePosition(impactPosInFrame), 30);
                        
                    }
                }
            }

            if (Net.NotClient)
            {
                if (_lootSpawnTimer.Since > 5)
                {
                    _lootSpawnTimer.Now();


                    // Rotating about the vertical axis only keeps each dump level with the centre.
                    // A uniform radius places dumps more densely near the centre than at the edge.
                    float rot = Aux.Rnd.NextFloat(0, 360);
                    float rad = Aux.Rnd.NextFloat(0, shieldRadius);

                    Vector3d pos = centre + (Quaternion.Euler(0,rot,0) * new Vector3(0, 0, rad));

                    int credits = Aux.Rnd.Next(100, 1000);
                    int neter = Aux.Rnd.Next(1000, 10000);

                    ResourceDumpSync.CreateNewDump(pos, ObjectId.NoLinkage, credits, neter);
                }
            }
        }
    }
}
