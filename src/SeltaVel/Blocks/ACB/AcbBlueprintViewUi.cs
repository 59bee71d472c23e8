using System.Threading;
using SeltaVel.BlueprintDesign;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using System.Collections.Generic;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Blocks.ACB
{
    /// <summary>
    /// This class enables the user interface which allows the user to view design blueprints based on the Advanced Construct Brain.
    /// </summary>
    public class AcbBlueprintViewUi : ConsoleUi<ControlBlock>
    {
        public AcbBlueprintViewUi(ControlBlock focus) : base(focus) { }

        /// <summary>
        /// The loc file responsible for our strings.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("ACB_UI_BlueprintViewUI");

        /// <summary>
        /// Temporary storage for a blocks list.
        /// </summary>
        private static readonly ThreadLocal<List<Block>> _blocksListTemp = new ThreadLocal<List<Block>>(
            () => { return new List<Block>(); });
        
        /// <summary>
        /// Set this to be the focus of the camera system
        /// </summary>
        private void SetCameraFocus()
        {
            if (null != _focus)
                ClientInterface.GetInterface().Get_I_world_cCameraControl()
                    .SetOrbitCamera(new PositionReturnBlock(_focus, PositionReturnBlockValidRequirement.Alive));
        }

        // The blueprint management module that will be used by this UI.
        private BlueprintManagement m_TheBlueprintManagement = null;

        // Is this the first time rendering the UI?
        private bool m_IsInit = true;

        /// <summary>
        /// The window for the UI.
        /// </summary>
        private static readonly Rect BLUEPRINT_WINDOW_RECT = new Rect(10f, 10f, 1260f, 700f);

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.QGui = true;
        }

        /// <summary>
        /// Implements the Activate Gui function.
        /// Here we init the UI, which will present the UI along with all the blocks it needs to render.
        /// </summary>
        public override void OnActivateGui()
        {
            base.OnActivateGui();

            // The manager is built once and kept across reactivations; each activation only
            // invalidates and rebinds it.
            if (m_TheBlueprintManagement == null)
                m_TheBlueprintManagement = new BlueprintManagement(BLUEPRINT_WINDOW_RECT,
                    new VarRef<bool>(() => MenuActive, val => { }), 4);
            
            m_TheBlueprintManagement.InvalidateDesign();
            m_TheBlueprintManagement.InitDesignView(_focus.MainConstruct);
            m_TheBlueprintManagement.a_CurrentACB = _focus;
            // Forces the next DisplayDesign to rebuild every list even if the block reports no
            // design change.
            m_IsInit = true;
        }

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            // Assumes OnActivateGui has run first, since the manager is only created there.
            m_TheBlueprintManagement.Clear();
        }

        public override void LateUpdateWhenActive()
        {
            // Closes the UI as soon as the viewed block is gone, before anything touches _focus.
            if (null == _focus || !_focus.IsAlive)
            {
                DeactivateGui();
                return;
            }
            
            DisplayDesign();
        }
        
        /// <summary>
        /// This is the core renderer for the UI. It will present the blueprint tied to the ACB currently being viewed, and enable
        /// a few other nice features.
        /// </summary>
        private void DisplayDesign()
        {
            SetCameraFocus();

            // Rebound every frame so the view follows the block's current main construct.
            m_TheBlueprintManagement.InitDesignView(_focus.MainConstruct);

            // The block lists are rebuilt only on the first frame or when the block flags a
            // change, not every frame.
            if (_focus.IsDesignToUpdate || m_IsInit)
            {
                // Set triggered blocks as main design
                m_TheBlueprintManagement.SetNewBlocksList(0, _focus.AllBlocksToActivate);
                m_TheBlueprintManagement.a_ClosestBlock = _focus.ClosestBlock;

                // Slots used: 0 is this block's targets, 1 the attached control blocks, 2 the
                // action blocks' targets, 3 the condition blocks' closest blocks. Non-masters or
                // masters with nothing attached clear slots 1 to 3.
                if (_focus.IsMaster && _focus.AllAttachedActionACBs.Count + _focus.AllAttachedConditionACBs.Count > 0)
                {
                    // Set attached ACBs:
                    _blocksListTemp.Value.Clear();
                    for (int i = 0; i < _focus.AllAttachedConditionACBs.Count; i++)
                    {
                        _blocksListTemp.Value.Add(_focus.AllAttachedConditionACBs[i]);
                    }

                    for (int i = 0; i < _focus.AllAttachedActionACBs.Count; i++)
                    {
                        _blocksListTemp.Value.Add(_focus.AllAttachedActionACBs[i]);
                    }

                    // Slot 1 is filled before the scratch list is cleared and reused, so the
                    // manager must not rely on the list's contents after this call.
                    m_TheBlueprintManagement.SetNewBlocksList(1, _blocksListTemp.Value);

                    // Set action ACBs:
                    if (_focus.AllAttachedActionACBs.Count > 0)
                    {
                        _blocksListTemp.Value.Clear();
                        foreach (ControlBlock actionACB in _focus.AllAttachedActionACBs)
                        {
                            _blocksListTemp.Value.AddRange(actionACB.AllBlocksToActivate);
                        }

                        m_TheBlueprintManagement.SetNewBlocksList(2, _blocksListTemp.Value);
                    }
                    else
                    {
                        // Null clears a slot rather than leaving a stale list from an earlier
                        // frame.
                        m_TheBlueprintManagement.SetNewBlocksList(2, null);
                    }

                    // Set condition ACBs:
                    if (_focus.AllAttachedConditionACBs.Count > 0)
                    {
                        _blocksListTemp.Value.Clear();
                        foreach (ControlBlock conditionACB in _focus.AllAttachedConditionACBs)
                        {
                            _blocksListTemp.Value.Add(conditionACB.ClosestBlock);
                        }

                        m_TheBlueprintManagement.SetNewBlocksList(3, _blocksListTemp.Value);
                    }
                    else
                    {
                        m_TheBlueprintManagement.SetNewBlocksList(3, null);
                    }
                }
                else
                {
                    m_TheBlueprintManagement.SetNewBlocksList(1, null);
                    m_TheBlueprintManagement.SetNewBlocksList(2, null);
                    m_TheBlueprintManagement.SetNewBlocksList(3, null);
                }

                m_IsInit = false;
            }
        }
        
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // Only window 0 is returned; window 1 is created alongside it through NewWindow.
            ConsoleWindow window = NewWindow(0, _locFile.Format("Window_Acb", "ACB ({0})", _focus.IdSet.Name),
                new ScaledRectangle(10, 400, 500, 390));
            window.SetMultipleTabs(new UiViewTab(window, _focus));
            window.DisplayTextPrompt = false;

            ConsoleWindow ws = NewWindow(1, _locFile.Get("Window_AcbMaster", "ACB Master"), new StandardFractional(0.7f, 0.1f, 0.29f, 0.4f));

            // The third argument is true here and false in AcbUi, which selects the blueprint-view
            // variant of the tab.
            var masterTab = new MasterTab(ws, _focus, true);
            ws.SetMultipleTabs(masterTab);
            ws.DisplayTextPrompt = false;
            
            return window;
        }
    }
}
