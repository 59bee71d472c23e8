/*
 * Casts from the camera along its forward direction on each Four_Second_PlayerTime tick and
 * records, for the first block hit, its effective armour class, health, maximum health, component
 * name and local coordinates. OnGUI shows these readings as text on every GUI pass. UpdateAC is
 * registered in OnEnable and removed in OnDisable. It uses the caster that StartingWithItem builds
 * around _ourReturn, so StartingWithItem has to run before the first tick. The readings are
 * static, so every instance shares them. A miss writes zero armour class, and zero armour class is
 * exactly what hides the text.
 */
using System;
using System.Text;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Core.Constants;
using SeltaVel.Localisation.Runtime.FileManagers;

using GridCastReturn = SeltaVel.GridCasts.GridCastReturn;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class ACViewerDebugSkill : CharacterItem
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Written only by UpdateAC and read by OnGUI; being static, the last reading survives
        /// between instances.
        /// </summary>
        private static Vector3i m_Coordinates;
        private static float m_ValueAC;
        private static float m_ValueHP;
        private static float m_ValueMaxHP;
        private static string m_Name;

        /// <summary>
        /// Reused and cleared on each GUI pass instead of being allocated every frame.
        /// </summary>
        private static StringBuilder _StringToDisplay;

        public override string PrimaryFunctionDescription
        {
            get
            {
                return ACViewerDebugSkill._locFile.Get("String_PrimaryFunction", "Nothing", true);
            }
        }

        static ACViewerDebugSkill()
        {
            m_Coordinates = Vector3i.zero;
            m_ValueAC = 0f;
            m_ValueHP = 0f;
            m_ValueMaxHP = 0f;
            m_Name = string.Empty;

            _StringToDisplay = new StringBuilder();

            ACViewerDebugSkill._locFile = Loc.GetFile("Avatar_Items_ACViewerDebugSkill");
        }

        public void OnEnable()
        {
            // OnDisable builds an equal delegate over the same instance method, so the unregister
            // there matches this registration.
            GameEvents.Four_Second_PlayerTime.RegWithEvent(new Action<ITimeStep>(this.UpdateAC));
        }

        public void OnDisable()
        {
            GameEvents.Four_Second_PlayerTime.UnregWithEvent(new Action<ITimeStep>(this.UpdateAC));
        }

        public override bool AreYouTwoHanded()
        {
            return false;
        }

        /// <summary>
        /// The caster writes its hits into this return object; UpdateAC reads them and then
        /// releases it.
        /// </summary>
        private GridCastReturn _ourReturn = new GridCastReturn();
        private GridCasting _ourCaster;

        public override void StartingWithItem()
        {
            base.StartingWithItem();

            _ourCaster = new GridCasting(_ourReturn);
        }

        private void UpdateAC(ITimeStep DeltaTime)
        {
            Transform transform = CameraManager.GetSingleton().transform;

            // The ray starts at the camera, points along the camera's forward axis and reaches 300
            // units.
            _ourReturn.Setup(transform.position, transform.forward, 300f, 10, true);
            _ourCaster.ReturnLightBlocks = true;
            _ourCaster.AllConstructs(StaticConstructablesManager.constructables, (Func<ICastableParent, bool>)null);

            if (_ourReturn.HitSomething)
            {
                // Only the first sorted hit, index 0, is evaluated; deeper hits are ignored.
                m_ValueAC = FixedEvaluateEffectiveArmourClassForThisHitIndex(_ourReturn, 0);
                Block theBlock = _ourReturn.FirstHit.BlockHit;
                m_ValueHP = theBlock.GetCurrentHealth();
                m_ValueMaxHP = theBlock.item.Health;
                m_Name = theBlock.item.ComponentId.Name;
                m_Coordinates = theBlock.LocalPosition;
            }
            else
            {
                // Clearing the armour class to zero is what stops OnGUI drawing; the coordinates
                // keep their last value.
                m_ValueAC = 0f;
                m_ValueHP = 0f;
                m_ValueMaxHP = 0f;
                m_Name = string.Empty;
            }

            // Runs after both a hit and a miss, so the return is always handed back before the
            // next tick.
            _ourReturn.FinishedWithForNow();
        }

        /// <summary>
        /// Adds the hit's own armour class to the stacking bonus for the same index; for example, a
        /// class of 20 and a bonus of 5 give 25.
        /// </summary>
        public static float FixedEvaluateEffectiveArmourClassForThisHitIndex(GridCastReturn gridCastReturn, int index)
        {
            float armourClass = gridCastReturn.SortedHits[index].ArmourClass;
            float stackingBonus = gridCastReturn.GetArmorStackingBonusForIndex(index);
            return armourClass + stackingBonus;
        }

        public void OnGUI()
        {
            // Nothing is drawn while game controls are disabled or after a miss. For example, 750
            // health of 1000 shows "Health: 750 (75%)".
            if (Get.UserInput.AllGameControlsEnabled && m_ValueAC > 0f)
            {
                _StringToDisplay.Clear();
                _StringToDisplay
                    .Append("'")
                    .Append(m_Name)
                    .Append("' | AC: ")
                    .Append(Rounding.R1(m_ValueAC))
                    .Append(" | Health: ")
                    .Append(Mathf.RoundToInt(m_ValueHP).ToString())
                    .Append(" (")
                    .Append(Mathf.RoundToInt(100f * m_ValueHP / m_ValueMaxHP).ToString())
                    .Append("%)\nCoordinates: ")
                    .AppendLine(m_Coordinates.ToLog())
                    ;
                DisplayText(_StringToDisplay.ToString());
            }
        }
    }
}
