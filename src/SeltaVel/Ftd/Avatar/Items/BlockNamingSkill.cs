/*
 * A block-renaming tool. Left click opens a text editor of up to 30 characters on the pointed
 * block and stores the entered text in the block's IdSet name. A Four_Second_PlayerTime tick
 * stores the pointed block statically for the on-screen hint. The click itself reads the pointed
 * block at click time.
 */
using System;
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Constants;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class BlockNamingSkill : CharacterItem
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Refreshed only on the tick and read only by OnGUI.
        /// </summary>
        private static Block m_PointedBlock;

        public override string PrimaryFunctionDescription
        {
            get
            {
                return BlockNamingSkill._locFile.Get("String_PrimaryFunction", "Change name", true);
            }
        }

        static BlockNamingSkill()
        {
            m_PointedBlock = null;
            _locFile = Loc.GetFile("Avatar_Items_BlockNamingSkill");
        }

        public void OnEnable()
        {
            GameEvents.Four_Second_PlayerTime.RegWithEvent(new Action<ITimeStep>(UpdatePointedBlock));
        }

        public void OnDisable()
        {
            GameEvents.Four_Second_PlayerTime.UnregWithEvent(new Action<ITimeStep>(UpdatePointedBlock));
        }

        public override void LeftClick()
        {
            Block TheBlockToName = CharacterItem.GetPointedBlock();
            // When nothing is pointed at, no editor opens.
            if(null != TheBlockToName)
                new TextEditorUi(new TextEdit(TheBlockToName, () => TheBlockToName.IdSet.Name, delegate(string s)
                    {
                        TheBlockToName.IdSet.Name.Us = s;
                    })
                {
                    // The editor title uses the block's Name, while the hint shows
                    // IdSet.ParseName(false).
                    EditorName = "'" + TheBlockToName.Name + "' name",
                    CharacterCount = 30
                }).ActivateGui(GuiActivateType.CollectInput);
        }

        public override bool AreYouTwoHanded()
        {
            return false;
        }

        private static void UpdatePointedBlock(ITimeStep DeltaTime)
        {
            m_PointedBlock = CharacterItem.GetPointedBlock();
        }

        public void OnGUI()
        {
            if (!Get.UserInput.AllGameControlsEnabled)
                return;

            // The hint needs build mode to be inactive and a stored block.
            if (cBuild.GetSingleton().IsInactive() && (null != m_PointedBlock))
            {
                DisplayText(BlockNamingSkill._locFile.Format("String_Rename", "{0}: '{1}' ('left-click' to rename)", new object[] { m_PointedBlock.Name, m_PointedBlock.IdSet.ParseName(false) }));
            }
        }
    }
}
