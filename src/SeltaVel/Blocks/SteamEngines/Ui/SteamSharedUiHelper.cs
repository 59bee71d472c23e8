/*
 * Static helpers that add steam-system readouts to a ProTip tooltip: bars with one or two labels,
 * labelled values, and Q-key interaction prompts. Each method reads live values from a boiler,
 * turbine body, crank node, gearbox, motor, exhaust or pipe. It turns them into fill fractions
 * clamped to 0..1 and adds segments at Position.AfterPrime, so the order of calls sets the order
 * of lines. AppendTurbineData, AppendSharedCrankTips and AppendMotorCrankTips call the single-bar
 * methods in a fixed sequence. All text comes from one shared localisation file loaded by the
 * static constructor.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
    public class SteamSharedUiHelper
    {
        /// <summary>
        /// Shared by every method here; the static constructor sets it before any static member is
        /// first used, so it is loaded before the first helper runs.
        /// </summary>
        public static ILocFile _locFile;
        static SteamSharedUiHelper()
        {
            _locFile = Loc.GetFile("Steam_UiBuilder");
        }

        /// <summary>
        /// Adds one bar whose fill is pressure over a fixed maximum of 10, with pressure text on
        /// one side and stored steam over capacity on the other. The steam amount plays no part in
        /// the fill: pressure 4 with 300/1000 steam fills the bar to 0.4, not 0.3.
        /// </summary>
        public static void AppendPressureAndCapacityBar(ProTip tip, SteamStorageModule storageModule, string pressureText = null, float steamAmountWidth = 0.55f)
        {
            float maxPressure = 10f;
            float pressure = storageModule.Pressure;
            // Clamped so pressure over the cap still draws a full bar, e.g. 12 against 10 gives 1,
            // while the text still reports the real pressure.
            float pressureFill = Mathf.Clamp01(pressure / maxPressure);

            float maxVolume = storageModule.Capacity;
            float volume = storageModule.Amount;

            // Only built when the caller passed none; a caller string is used as is, without the
            // current/max numbers appended.
            if (pressureText == null)
            {
                pressureText = _locFile.Format("Tip_CurrentAndMaxPressure", "Pressure: {0}/{1}", pressure.R1(), maxPressure.R1());
            }

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth, pressureText, _locFile.Format("Tip_CurrentAndMaxSteamAmount", "Steam: {0}/{1}", volume.R0(), maxVolume.R0()), pressureFill, steamAmountWidth));
        }

        /// <summary>
        /// Adds the storage bar first, then a bar comparing the last burn against MatPerSec, with
        /// the same burn expressed as steam beside SteamOutput. Example: LastBurned 0.5 and
        /// MatPerSec 2 give fill 0.25; with a SteamPerMaterial of 100 the right text would read 50
        /// against SteamOutput.
        /// </summary>
        public static void AppendBoilerData(ProTip tip, SteamBoilerNode node)
        {
            AppendPressureAndCapacityBar(tip, node.StorageModule);

            float maxBurn = node.MatPerSec;
            float burn = node.LastBurned;
            float burnFill = Mathf.Clamp01(burn / maxBurn);
            float outputPerSec = node.SteamOutput;
            // Same burn value as the left text, scaled into steam so it sits in the same units as
            // SteamOutput on the right text.
            float burnAsSteam = node.LastBurned * SteamConstants.SteamPerMaterial;

            // Values under 10 are formatted with R2 and the rest with R1, so small burn rates keep
            // an extra digit.
            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Bar_MaterialPerSec", "Material/sec: {0}/{1}", burn < 10 ? burn.R2() : burn.R1(), maxBurn < 10 ? maxBurn.R2() : maxBurn.R1()),
                _locFile.Format("Bar_SteamPerSec", "Steam/sec: {0}/{1}", burnAsSteam.R0(), outputPerSec.R0()),
                Mathf.Clamp01(burnFill), 0.55f));
        }

        /// <summary>
        /// Adds the full turbine body readout in this order: output and kinetic bars, throughput
        /// and inlet pressure, friction loss with derived RPM, steam split, blade count and
        /// per-blade values.
        /// </summary>
        public static void AppendTurbineBodyData(ProTip tip, SteamTurbineBody body)
        {
            // Either connection is enough to continue; with neither, the readout stops after the
            // single no-input line.
            if (body.Connection == null && body.DirectConnection == null)
            {
                tip.Add(Position.AfterPrime, new ProTipSegment_Text(SteamConstants.TooltipWidth, _locFile.Get("Tip_NoInput", "<!No input!>")));
                return;
            }

            float powerOutput = body.EnergyCreated;
            float kineticBuildUp = body.CurrentKinetic;

            // Both readings are zeroed together when either is under 0.5, so a barely turning
            // turbine shows 0 for both. For example, output 10 with kinetic 0.3 displays 0 on both
            // bars.
            if (powerOutput < 0.5f || kineticBuildUp < 0.5f)
            {
                powerOutput = 0f;
                kineticBuildUp = 0f;
            }

            float powerOutputFill = Mathf.Clamp01(powerOutput / body.MaxEnergyCreated);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_TurbineOutput", "Battery energy/s: {0}/{1}", powerOutput.R0(), body.MaxEnergyCreated.R0()), powerOutputFill));

            float kineticBuildupFill = Mathf.Clamp01(kineticBuildUp / body.MaxKinetic);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_TurbineBodyEnergy", "Kinetic energy: {0}/{1}", kineticBuildUp.R0(), body.MaxKinetic.R0()), kineticBuildupFill));

            // Inlet pressure uses the same fixed maximum of 10 as the pipe and storage bars. The
            // fill follows pressure, while the left text reports steam throughput against the
            // size's limit.
            float oldPressure = body.Pressure;
            float maxPressure = 10f;
            float oldPressureFill = Mathf.Clamp01(oldPressure / maxPressure);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_TurbineMaxSteam", "Max steam processed/s: {0}/{1}", body.MaxSteamPerSec.R0(), body.Node.Size.TurbineMaxSteamPerSec.R0()),
                _locFile.Format("Tip_TurbineInputPressure", "In pressure: {0}/{1}", oldPressure.R1(), maxPressure.R1()),
                oldPressureFill, 0.4f));

            // Maximum friction scales with the friction parts: 4 parts at 25 per part gives 100.
            float maxKineticLoss = body.FrictionParts * body.Node.Size.TurbineFrictionPerPart;
            float kineticLossAmount = Mathf.Clamp01(body.CurrentFriction / maxKineticLoss);
            // RPM is derived from the friction fraction rather than read directly. Friction 50 of
            // that 100 gives 0.5 and half of MaxRpm, and fractions under 0.002 show 0 RPM.
            float rpm = kineticLossAmount < 0.002 ? 0f : body.MaxRpm * kineticLossAmount;

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_TurbineKineticLoss", "Kinetic energy loss/s: {0}/{1}", body.CurrentFriction.R0(), maxKineticLoss.R0()),
                _locFile.Format("Tip_TurbineRpm", "RPM: {0}/{1}", rpm.R0(), body.MaxRpm.R0()),
                kineticLossAmount, 0.4f));

            // Processed steam times efficiency counts as converted and the remainder as
            // dissipated, e.g. 200/s at 0.75 gives 150 and 50.
            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbineSteamConverted", "Steam converted/s:"), $"{(body.MaxSteamPerSec * body.SteamEfficiency).R0()}"));

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbineSteamVented", "Steam dissipated/s:"), $"{(body.MaxSteamPerSec * (1f - body.SteamEfficiency)).R0()}"));

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbineFrictionPartCount", "Turbine blade count:"), body.BladeCount));

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbinePressureDrop", "Pressure drop/blade:"), body.PressureDropPerBlade.R2()));

            // Fractions are shown as percentages, e.g. 0.123 becomes 12.3%.
            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbinePressurePerBlade", "Steam to kinetic/blade:"), $"{(100f * body.ProcessedPerBlade).R1()}%"));

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_TurbineConversionPerBlade", "Total steam converted to kinetic:"), $"{(100f * body.SteamEfficiency).R1()}%"));
        }

        /// <summary>
        /// Picks one layout by blade counts. With both bodies bladed it shows only the combined
        /// output and a notice, with one bladed body it shows that body's full readout, and with
        /// neither it adds nothing here.
        /// </summary>
        public static void AppendTurbineData(ProTip tip, SteamTurbineNode node)
        {
            if (node.FrontBody.BladeCount > 0 && node.BackBody.BladeCount > 0)
            {
                // Sums both bodies so the bar compares total output with total capacity.
                float powerOutput = node.FrontBody.EnergyCreated + node.BackBody.EnergyCreated;
                float maxPowerOutput = node.FrontBody.MaxEnergyCreated + node.BackBody.MaxEnergyCreated;
                float powerOutputFill = Mathf.Clamp01(powerOutput / maxPowerOutput);

                tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                    _locFile.Format("Tip_TurbineOutput", "Battery energy/s: {0}/{1}", powerOutput.R0(), maxPowerOutput.R0()), powerOutputFill));

                string tooBladey = $"<<{_locFile.Get("Tip_TurbinesConnected", "Turbines connected on both sides")}>>";
                tip.Add(Position.AfterPrime, new ProTipSegment_Text(SteamConstants.TooltipWidth, tooBladey));
            }
            else if (node.FrontBody.BladeCount > 0)
            {
                AppendTurbineBodyData(tip, node.FrontBody);
            }
            else if (node.BackBody.BladeCount > 0)
            {
                AppendTurbineBodyData(tip, node.BackBody);
            }

            // The steam stats prompt depends only on HasBody, not on which branch ran above.
            if (node.HasBody)
            {
                AppendQToSteamStatPrompt(tip);
            }
        }

        /// <summary>
        /// Fill is power created over the power creator's potential maximum; a zero maximum gives 0
        /// instead of dividing.
        /// </summary>
        public static void AppendPowerCreatedBar(ProTip tip, SteamCrankGearbox gearbox)
        {
            float maxPowerOut = gearbox.PowerCreator.PotentialMaximumPower;
            float powerOut = gearbox.PowerCreated;

            float powerOutFill = Mathf.Clamp01(maxPowerOut == 0f ? 0f : powerOut / maxPowerOut);

            // Forces an empty bar when the shaft holds under 1 kinetic energy. If Node is null the
            // lifted comparison is false, so the computed fill is kept.
            if (gearbox.Node?.CurrentKinetic < 1)
            {
                powerOutFill = 0f;
            }

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_PowerGenerated", "Gearbox power generated: {0}/{1}", powerOut.R0(), maxPowerOut.R0()),
                powerOutFill));
        }

        /// <summary>
        /// Totals current and maximum energy across every generator on the node; with no generators
        /// both stay 0 and the fill is 0.
        /// </summary>
        public static void AppendEnergyCreatedBar(ProTip tip, SteamCrankNode node)
        {
            float maxPowerOut = 0f;
            float powerOut = 0f;

            for (int i = 0; i < node.Generators.Count; i++)
            {
                maxPowerOut += node.Generators[i].MaxEnergyCreated;
                powerOut += node.Generators[i].EnergyCreated;
            }

            float powerOutFill = Mathf.Clamp01(maxPowerOut == 0f ? 0f : powerOut / maxPowerOut);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_EnergyCreatedPerSec", "Generator battery energy/s: {0}/{1}", powerOut.R0(), maxPowerOut.R0()), powerOutFill));
        }

        /// <summary>
        /// Fill is current kinetic energy over the node's maximum. A caller label replaces the
        /// localised one and gets ": current/max" appended, e.g. "Flywheel" becomes "Flywheel:
        /// 120/500".
        /// </summary>
        public static void AppendShaftKineticEnergyBar(ProTip tip, SteamCrankNode node, string energyLabel = null)
        {
            float energyFill = Mathf.Clamp01(node.CurrentKinetic / node.MaxKinetic);

            if (energyLabel == null)
            {
                energyLabel = _locFile.Format("Tip_CurrentKineticEnergy", "Shaft kinetic energy: {0}/{1}", node.CurrentKinetic.R0(), node.MaxKinetic.R0());
            }
            else
            {
                energyLabel = $"{energyLabel}: {node.CurrentKinetic.R0()}/{node.MaxKinetic.R0()}";
            }

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth, energyLabel, energyFill));
        }

        /// <summary>
        /// FrictionLoss() is used as the maximum and FrictionLoss(false) as the current loss. The
        /// second text converts Hz to RPM by multiplying by 60, e.g. 2.5 Hz shows 150.
        /// </summary>
        public static void AppendFrictionBar(ProTip tip, SteamCrankNode node)
        {
            float maxLoss = node.FrictionLoss();
            float kineticLoss = node.FrictionLoss(false);

            float kineticLossFill = Mathf.Clamp01(maxLoss == 0f ? 0f : kineticLoss / maxLoss);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_KineticLoss", "Kinetic energy loss/s: {0}/{1}", kineticLoss.R0(), maxLoss.R0()),
                _locFile.Format("Tip_CurrentAndMaxRotationSpeed", "RPM: {0}/{1}", (60f * node.CurrentRotationHz).R1(), (60f * node.MaxRotationHz).R1()),
                kineticLossFill, 0.35f));
        }

        /// <summary>
        /// Adds up to two lines, each only when its value is positive; zero or negative values add
        /// nothing.
        /// </summary>
        public static void AppendFrictionNote(ProTip tip, float maxLoss, float fixedLoss = 0)
        {
            if (maxLoss > 0)
            {
                string maxLossString = _locFile.Format("Tip_PerSecond", "{0}/s", maxLoss.R0());

                tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                    _locFile.Get("Tip_CausesLossToOutput", "Kinetic loss for this part at max RPM:"), maxLossString));
            }

            if (fixedLoss > 0)
            {
                string fixedLossString = _locFile.Format("Tip_PerSecond2", "{0}/s", fixedLoss.R0());

                tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                    _locFile.Get("Tip_CausesFixedLossToOutput", "Constant kinetic loss for this part:"), fixedLossString));
            }
        }

        /// <summary>
        /// Builds the common crank readout in order. The gearbox power bar appears only when the
        /// governing block is a gearbox with a positive power limit, and the generator bar only
        /// when generators exist. Then come the shaft energy and friction bars, then this part's
        /// own loss notes.
        /// </summary>
        public static void AppendSharedCrankTips(ProTip tip, SteamCrankNode node, float partLoss, float fixedPartLoss = 0)
        {
            SteamCrankGearbox gearbox = node.GoverningBlock as SteamCrankGearbox;
            if (gearbox != null && (float)gearbox.Data.PowerLimit > 0f)
            {
                AppendPowerCreatedBar(tip, gearbox);
            }

            if (node.Generators.Count > 0)
            {
                AppendEnergyCreatedBar(tip, node);
            }

            AppendShaftKineticEnergyBar(tip, node);
            AppendFrictionBar(tip, node);
            if (partLoss > 0 || fixedPartLoss > 0)
            {
                AppendFrictionNote(tip, partLoss, fixedPartLoss);
            }
        }

        /// <summary>
        /// Shows the constant SteamConstants.MaxCrankOutputPerKinetic as a per-second value.
        /// </summary>
        public static void AppendCrankKineticConversion(ProTip tip)
        {
            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_MaximumKineticToPower", "Max output/shaft energy:"), $"{SteamConstants.MaxCrankOutputPerKinetic}/s"));
        }

        /// <summary>
        /// Motor variant of the crank readout: a motor power bar only when the governing block is a
        /// motor, then the shaft and friction bars, the motor efficiency constant, and a Q-key
        /// prompt.
        /// </summary>
        public static void AppendMotorCrankTips(ProTip tip, SteamCrankNode node)
        {
            SteamCrankMotor motor = node.GoverningBlock as SteamCrankMotor;
            if (motor != null)
            {
                AppendMotorOutputBar(tip, motor);
            }

            AppendShaftKineticEnergyBar(tip, node);
            AppendFrictionBar(tip, node);

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_MotorEfficiency", "Kinetic energy/s per power:"), SteamConstants.CrankMotorEfficiency));
            tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeMotorSettings", "Press <<Q>> to change motor settings"));
        }

        public static void SetTransmissionQMenuTip(ProTip tip)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeTransmissionSettings", "Press <<Q>> to change transmission settings"));
        }

        /// <summary>
        /// Fill is power used over the motor's power limit, which is cast from VarFloatClamp to
        /// float for both the division and the text.
        /// </summary>
        public static void AppendMotorOutputBar(ProTip tip, SteamCrankMotor motor)
        {
            float powerUsed = motor.PowerUsed;
            VarFloatClamp maxPowerUsed = motor.Data.PowerLimit;
            float powerFill = Mathf.Clamp01(powerUsed / (float)maxPowerUsed);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_MotorPowerFraction", "Motor power used: {0}/{1}", powerUsed.R0(), ((float)maxPowerUsed).R0()), powerFill));
        }

        public static void AppendExhaustOutput(ProTip tip, SteamExhaust exhaust)
        {
            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                _locFile.Get("Tip_ExhaustOutput", "Exhaust output/s:"), exhaust.Output.R0()));
        }

        /// <summary>
        /// These prompt methods set the tip's interaction text instead of adding a segment.
        /// </summary>
        public static void AppendQToSteamStatPrompt(ProTip tip)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_QToSeeSteamStats", "Press <<Q>> for steam system stats"));
        }

        public static void AppendQToBoilerSettingsPrompt(ProTip tip)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeBoilerSettings", "Press <<Q>> to change boiler settings"));
        }

        public static void AppendQToTurbines(ProTip tip)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_QToChangeTurbineSettings", "Press <<Q>> to change turbine settings"));
        }

        /// <summary>
        /// The localised word is wrapped in different markup for open and closed, so the two states
        /// render differently.
        /// </summary>
        public static void AppendOpenClosedStatus(ProTip tip, bool isOpen)
        {
            string status = isOpen ? _locFile.Get("Tip_StatusOpen", "Open") : _locFile.Get("Tip_StatusClosed", "Closed");
            status = isOpen ? $"<*{status}*>" : $"<!{status}!>";

            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_Status", "Status:"), status, false));
        }

        /// <summary>
        /// Returns a suffix to append to a name: empty when there are no stats, otherwise a leading
        /// space and the system id in white, e.g. " (steam system 3)".
        /// </summary>
        public static string GetSteamSystemIdString(SteamStats stats)
        {
            if (stats == null)
            {
                return "";
            }
            else
            {
                string systemString = _locFile.Get("Tip_SteamSystemId", "steam system");
                return $" (<color=white>{systemString} {stats.Id}</color>)";
            }
        }

        /// <summary>
        /// Uses the same fixed pressure cap of 10 as the storage bar, so pipe and tank readings
        /// compare directly.
        /// </summary>
        public static void AppendPipePressureBar(ProTip tip, SteamPipeNode pipeNode)
        {
            float pressure = pipeNode.Pressure;
            float maxPressure = 10f;
            float pressureFill = Mathf.Clamp01(pressure / maxPressure);

            tip.Add(Position.AfterPrime, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth,
                _locFile.Format("Tip_PipePressure", "Pressure: {0}/{1}", pressure.R1(), maxPressure.R1()),
                pressureFill));
        }

        /// <summary>
        /// Counts attached consumers and providers per SteamPartType. It then adds one line per
        /// type that has any attachment, in enum order, followed by the valve total.
        /// </summary>
        public static void AppendPipeAttachmentCounts(ProTip tip, SteamPipeNode node)
        {
            // Arrays are sized by the number of enum values and indexed by each part's numeric
            // type, so every SteamPartType value must lie between 0 and that count minus one.
            int attachmentTypeCount = System.Enum.GetValues(typeof(SteamPartType)).Length;

            int[] consumerCountPerType = new int[attachmentTypeCount];
            int[] providerCountPerType = new int[attachmentTypeCount];

            foreach (ISteamConsumer consumer in node.Consumers)
            {
                consumerCountPerType[(int)consumer.PartType]++;
            }

            foreach (ISteamProvider provider in node.Providers)
            {
                providerCountPerType[(int)provider.PartType]++;
            }

            for (int i = 0; i < attachmentTypeCount; i++)
            {
                // Types with no consumers and no providers add no line.
                if (consumerCountPerType[i] + providerCountPerType[i] == 0)
                    continue;

                // Most cases show a single count. Piston adds separate input and output lines when
                // each is non-zero, and types without a case add no line.
                switch ((SteamPartType)i)
                {
                    case SteamPartType.BoilerController: // providers only
                        tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                            _locFile.Format("Tip_BoilerCount", "Boilers:"), providerCountPerType[i]));
                        break;
                    case SteamPartType.Tank: // consumers only
                        tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                            _locFile.Format("Tip_TankCount", "Storage tanks:"), consumerCountPerType[i]));
                        break;
                    case SteamPartType.Piston:
                        if (consumerCountPerType[i] > 0)
                            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                                _locFile.Format("Tip_ConsumerPistonCount", "Piston inputs:"), consumerCountPerType[i]));
                        if (providerCountPerType[i] > 0)
                            tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                                _locFile.Format("Tip_ProviderPistonCount", "Piston outputs:"), providerCountPerType[i]));
                        break;
                    case SteamPartType.TurbineGenerator: // consumers only
                        tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                            _locFile.Format("Tip_TurbineCount", "Turbines:"), consumerCountPerType[i]));
                        break;
                    case SteamPartType.Jet: // consumers only
                        tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                            _locFile.Format("Tip_JetCount", "Steam jets:"), consumerCountPerType[i]));
                        break;
                    // Vent and Exhaust share one label, so a pipe with both adds two "Exhausts:"
                    // lines.
                    case SteamPartType.Vent:
                    case SteamPartType.Exhaust:
                        tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                            _locFile.Format("Tip_VentCount", "Exhausts:"), consumerCountPerType[i]));
                        break;
                }
            }

            // Valves on both sides of the pipe are counted together.
            int valveCount = node.ValveFronts.Count + node.ValveBacks.Count;
            if (valveCount > 0)
            {
                tip.Add(Position.AfterPrime, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                    _locFile.Format("Tip_ValveCount", "Valves:"), valveCount));
            }
        }
    }
}
