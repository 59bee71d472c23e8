/*
 * A two-handed block copy-paste tool. Right click copies the block the player points at and left
 * click pastes onto it, both through RootCopyPaster. A Four_Second_PlayerTime tick stores the
 * pointed block in a static field, and OnGUI builds its hint from that stored block. The hint
 * offers pasting only when RootCopyPaster reports it is ready to paste onto that block. The clicks
 * look up the pointed block at click time rather than using the stored one.
 */
using System;
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class BlockCopyPasteSkill : CharacterItem
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Static and refreshed only on the tick, so the hint can lag behind what the player is
        /// currently pointing at.
        /// </summary>
        private static Block m_PointedBlock;

        public override string PrimaryFunctionDescription
        {
            get
            {
                return BlockCopyPasteSkill._locFile.Get("String_PrimaryFunction", "Paste", true);
            }
        }

        public override string SecondaryFunctionDescription
        {
            get
            {
                return BlockCopyPasteSkill._locFile.Get("String_SecondaryFunction", "Copy", true);
            }
        }

        static BlockCopyPasteSkill()
        {
            m_PointedBlock = null;
            _locFile = Loc.GetFile("Avatar_Items_CopyPaste");
        }

        public void OnEnable()
        {
            // OnDisable's equal delegate over the same static method matches this registration.
            GameEvents.Four_Second_PlayerTime.RegWithEvent(new Action<ITimeStep>(UpdatePointedBlock));
        }

        public void OnDisable()
        {
            GameEvents.Four_Second_PlayerTime.UnregWithEvent(new Action<ITimeStep>(UpdatePointedBlock));
        }

        public override void LeftClick()
        {
            RootCopyPaster.Paste<Block>(CharacterItem.GetPointedBlock());
        }

        public override void RightClick()
        {
            RootCopyPaster.Copy<Block>(CharacterItem.GetPointedBlock());
        }

        public override bool AreYouTwoHanded()
        {
            return true;
        }

        private static void UpdatePointedBlock(ITimeStep DeltaTime)
        {
            m_PointedBlock = CharacterItem.GetPointedBlock();
        }

        public void OnGUI()
        {
            if (!Get.UserInput.AllGameControlsEnabled)
                return;

            // A hint appears only when build mode is inactive, a block is stored and that block's
            // item is not a structural component.
            if (cBuild.GetSingleton().IsInactive() && m_PointedBlock != null && !m_PointedBlock.item.ExtraSettings.StructuralComponent)
            {
                if (RootCopyPaster.ReadyToPaste<Block>(m_PointedBlock))
                    DisplayText(BlockCopyPasteSkill._locFile.Format("String_RightCopyLeftPaste", "{0} ('right-click' to copy, 'left-click' to paste)", new object[] { m_PointedBlock.Name }));
                else
                    DisplayText(BlockCopyPasteSkill._locFile.Format("String_RightCopy", "{0} ('right-click' to copy)", new object[] { m_PointedBlock.Name }));
            }
        }
    }
}
