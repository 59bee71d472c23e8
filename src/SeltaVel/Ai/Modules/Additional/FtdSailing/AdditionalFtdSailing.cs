/*
 * Controls sail winches and spinner angles from the platform's roll and the wind. Run only queues
 * this object as a callback on the main thread, and Do does the work there. Do turns the absolute
 * roll into a winch target between 1 and 0 using RollThreshold. It applies that target to hull
 * sails whose force points with the wind and winches the others to 0. Then, for each spinner
 * subconstruct, it rounds the wind bearing to a 45 degree step and looks up a flap angle, which is
 * written negated to the spinner.
 */
using SeltaVel.Blocks.StatesAndTriggers;
namespace SeltaVel.Ai.Modules.Additional.FtdSailing
{
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Core.Threading.Callbacks;
    using SeltaVel.Core.Timing;
    using static SeltaVel.Core.Timing.GameEvents;
    using SeltaVel.Ftd.Planets.World;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Displayer;
    using SeltaVel.Ui.Tips;
    using UnityEngine;

    [AiAdditional("###AI_Modules_Additional_FtdSailing.Attribute_FtdSailing", "ffb6f215-d15d-428b-87b6-e176d939d2af", "Ftd sailing", "FTD sail control",
        RoutineUsage.AllAi)]
    public class AdditionalFtdSailing : AdditionalAbsract, ICallback
    {
        /// <summary>
        /// The localisation file is looked up once by key and shared by all instances.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("AI_Modules_Additional_FtdSailing");

        /// <summary>
        /// Lower and Upper roll angles in degrees, 15 and 35 by default. The winch target is 1 at
        /// Lower and 0 at Upper.
        /// </summary>
        [LocalVariableScrapedAttribute(0, "###AI_Modules_Additional_FtdSailing.Attribute_RollThresholdPair",
            "Roll threshold pair", "low and high roll thresholds")]
        public VarVector2Pair RollThreshold { get; set; } = new VarVector2Pair(new Vector2(15f, 35f), 5f);

        public AdditionalFtdSailing()
        {
            // Replaces the default icon guid for this module type.
            this.IconGuid.AlterDefault(new System.Guid("c706f459-3db5-4210-ba8a-6a1d840d862a"));
        }

        public override void Run(ISectorTimeStep dt)
        {
            // Do is not called here but when the main thread processes the callback, so sail
            // changes take effect after Run returns.
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public override IConsoleUi LaunchUi(GuiActivateType activationType)
        {
            var ui = new SailingUi(this);
            ui.ActivateGui(activationType);
            return ui;
        }

        public void Do()
        {
            var roll = this.C.Roll.FDeg;

            // Folds rolls above 180 into negative values, so port and starboard rolls of equal
            // size match after Abs. For example, 350 becomes -10 and then 10.
            if (roll > 180f)
            {
                roll = roll - 360f;
            }

            roll = Mathf.Abs(roll);
            // The winch target is 1 at RollThreshold.Lower and 0 at Upper. With 15 and 35, a roll
            // of 25 gives 0.5. Clamp01 then holds rolls below Lower at 1 and rolls above Upper at
            // 0, so a 40 degree roll gives 0.
            var winchOut = Interp.TwoPoints(new Vector2(this.RollThreshold.Lower, 1f),
                new Vector2(this.RollThreshold.Upper, 0f), roll);
            winchOut = Mathf.Clamp01(winchOut);
            var forward = this.C.Forward;
            // Do expects the wrapped platform to be a MainConstruct; for any other type the
            // as-cast yields null.
            var plat = this.C.GetWrappedPlatform() as MainConstruct;

            // Hull sails come from the main construct's own sail store; spinner sails are handled
            // separately below.
            foreach (var t in plat.iBlockTypeStorageSpecific.SailStore.Blocks)
            {
                // Entries without a sail, or whose node has neither a boom nor a mast winch, are
                // skipped.
                if (t.sail)
                {
                    if (!(t.Node.boomWinch || t.Node.mastWinch))
                    {
                        continue;
                    }

                    // A sail whose forward force direction points with the wind, with a dot
                    // product above 0.1, gets the roll-based target. Every other sail here is
                    // winched to 0.
                    if (Vector3.Dot(t.sail.GetForwardForceDirection(), WorldSpecification.i.Physics.WindDirection) > 0.1f)
                    {
                        if (t.Node.boomWinch)
                        {
                            t.Node.boomWinch.WinchTowards(winchOut);
                        }

                        if (t.Node.mastWinch)
                        {
                            t.Node.mastWinch.WinchTowards(winchOut);
                        }
                    }
                    else
                    {
                        if (t.Node.boomWinch)
                        {
                            t.Node.boomWinch.WinchTowards(0);
                        }

                        if (t.Node.mastWinch)
                        {
                            t.Node.mastWinch.WinchTowards(0);
                        }
                    }
                }
            }

            // flap is declared once and shared across every spinner and sail below, so a snapped
            // bearing that matches no listed case keeps the previous flap.
            float flap = 0;

            // Only spinner subconstructs whose active block is a Spinners are processed, and each
            // one's own sail store is walked.
            foreach (var var in (this.C.GetWrappedPlatform() as MainConstruct).AllBasics.AllSubconstructsBelowUs)
            {
                if (var.GetSubConstructableType() == enumSubConstructableTypes.Spinner)
                {
                    if (var.ActiveBlock)
                    {
                        var sb = var.ActiveBlock as Spinners;

                        if (sb)
                        {
                            foreach (var t in var.iBlockTypeStorageSpecific.SailStore.Blocks)
                            {
                                // The wind bearing is measured against the platform's forward
                                // direction and snapped to the nearest multiple of 45 degrees, so
                                // 100 gives 90. Mathf.Round sends halfway values to the even
                                // integer, so 67.5 gives 90 and 22.5 gives 0.
                                var deg = Angles.Azimuth(forward, WorldSpecification.i.Physics.WindDirectionAndMagnitude);
                                var boomAngle = Mathf.Round(deg / 45f) * 45f;

                                // Three-point sails are only driven when their forward force
                                // direction equals the spinner's SafeForward under Unity's
                                // approximate vector equality. Other three-point sails on that
                                // spinner are left untouched.
                                if (t.sail.GetSailType() == enumSailType.threePoint)
                                {
                                    if (t.sail.GetForwardForceDirection() == var.SafeForward)
                                    {
                                        // For every snapped bearing except ±180, the sail takes
                                        // the roll-based winch target and a flap from the table
                                        // below.
                                        if (!(Mathf.Abs(boomAngle) == 180f))
                                        {
                                            if (t.Node.boomWinch)
                                            {
                                                t.Node.boomWinch.WinchTowards(winchOut);
                                            }

                                            if (t.Node.mastWinch)
                                            {
                                                t.Node.mastWinch.WinchTowards(winchOut);
                                            }

                                            // Bearings snapped to 0 use the sign of the raw
                                            // bearing to pick a side: 10 gives 90 and -10 gives
                                            // -90, while exactly 0 gives 90.
                                            if (Mathf.Abs(boomAngle) == 0f)
                                            {
                                                if (deg < 0f)
                                                {
                                                    flap = -90f;
                                                }
                                                else
                                                {
                                                    flap = 90f;
                                                }
                                            }
                                            else if (boomAngle == 45f)
                                            {
                                                // In this three-point table, flap has the same sign
                                                // as the bearing at ±45 and ±90, with values of 45
                                                // and 10 degrees, and is 0 at ±135.
                                                flap = 45f;
                                            }
                                            else if (boomAngle == -45f)
                                            {
                                                flap = -45f;
                                            }
                                            else if (boomAngle == 90f)
                                            {
                                                flap = 10f;
                                            }
                                            else if (boomAngle == -90f)
                                            {
                                                flap = -10f;
                                            }
                                            else if (boomAngle == 135f)
                                            {
                                                flap = 0f;
                                            }
                                            else if (boomAngle == -135f)
                                            {
                                                flap = 0f;
                                            }
                                        }
                                        else if (boomAngle == 180f)
                                        {
                                            // Wind snapped to ±180 lets both winches out fully and
                                            // centres flap at 0.
                                            flap = 0;
                                            if (t.Node.boomWinch)
                                            {
                                                t.Node.boomWinch.WinchOut();
                                            }

                                            if (t.Node.mastWinch)
                                            {
                                                t.Node.mastWinch.WinchOut();
                                            }
                                        }
                                        else if (boomAngle == -180f)
                                        {
                                            flap = 0f;
                                            if (t.Node.boomWinch)
                                            {
                                                t.Node.boomWinch.WinchOut();
                                            }

                                            if (t.Node.mastWinch)
                                            {
                                                t.Node.mastWinch.WinchOut();
                                            }
                                        }

                                        // The spinner is driven to the negated flap. For example,
                                        // a bearing of 50 snaps to 45, flap becomes 45 and the
                                        // spinner gets -45.
                                        sb.AngleControl.GovernedValue.Us = -flap;
                                    }
                                }
                                else
                                {
                                    // Other sail types skip the SafeForward check and use a table
                                    // where flap has the opposite sign to the snapped bearing. Its
                                    // size grows from 10 at ±45 through 40 at ±90 to 75 at ±135.
                                    if (Mathf.Abs(boomAngle) != 180f)
                                    {
                                        if (t.Node.boomWinch)
                                        {
                                            t.Node.boomWinch.WinchTowards(winchOut);
                                        }

                                        if (t.Node.mastWinch)
                                        {
                                            t.Node.mastWinch.WinchTowards(winchOut);
                                        }

                                        if (boomAngle == 0f)
                                        {
                                            flap = 0f;
                                        }
                                        else if (boomAngle == 45f)
                                        {
                                            flap = -10f;
                                        }
                                        else if (boomAngle == -45f)
                                        {
                                            flap = 10f;
                                        }
                                        else if (boomAngle == 90f)
                                        {
                                            flap = -40f;
                                        }
                                        else if (boomAngle == -90f)
                                        {
                                            flap = 40f;
                                        }
                                        else if (boomAngle == 135f)
                                        {
                                            flap = -75f;
                                        }
                                        else if (boomAngle == -135f)
                                        {
                                            flap = 75f;
                                        }
                                    }
                                    else if (boomAngle == 180f)
                                    {
                                        // At +180 flap is -90 and at -180 it is 90, and in both
                                        // cases the winches are let out fully.
                                        flap = -90f;
                                        if (t.Node.boomWinch)
                                        {
                                            t.Node.boomWinch.WinchOut();
                                        }

                                        if (t.Node.mastWinch)
                                        {
                                            t.Node.mastWinch.WinchOut();
                                        }
                                    }
                                    else if (boomAngle == -180f)
                                    {
                                        flap = 90f;
                                        if (t.Node.boomWinch)
                                        {
                                            t.Node.boomWinch.WinchOut();
                                        }

                                        if (t.Node.mastWinch)
                                        {
                                            t.Node.mastWinch.WinchOut();
                                        }
                                    }

                                    // Each sail on a spinner overwrites the spinner's angle, so
                                    // the last sail processed decides it. For example, a bearing
                                    // of -95 snaps to -90, flap becomes 40 and the spinner gets
                                    // -40.
                                    sb.AngleControl.GovernedValue.Us = -flap;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
