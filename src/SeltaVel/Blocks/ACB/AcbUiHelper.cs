using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Blocks.ACB
{
    public static class AcbUiHelper
    {
        /// <summary>
        /// If main construct of current ACB has more than one Acb attached, open Ui next ACB in the list
        /// </summary>
        /// <param name="current">Current ACB Ui opened</param>
        /// <param name="designView">Whether to create a design AcbUi or not</param>
        public static void NextAcb(ControlBlock current, bool designView)
        {
            // With one or no control blocks there is nothing to cycle to, so nothing opens.
            if (current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.Count > 1)
            {
                // Wraps to index 0 after the last block. If current is not in the list, IndexOf
                // gives -1 and this opens index 0.
                int index = (current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.IndexOf(current) + 1)
                            % current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.Count;
                ControlBlock next = current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks[index];
                
                OpenUi(next, designView);
            }
        }

        /// <summary>
        /// If main construct of current ACB has more than one Acb attached, open Ui for previous ACB in the list
        /// </summary>
        /// <param name="current">Current ACB Ui opened</param>
        /// <param name="designView">Whether to create a design AcbUi or not</param>
        public static void PreviousAcb(ControlBlock current, bool designView)
        {
            if (current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.Count > 1)
            {
                // Going back from index 0 wraps to the last block, e.g. count 3 gives index 2.
                int index = current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.IndexOf(current) - 1;
                if (index < 0)
                    index += current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks.Count;
                var previous = current.MainConstruct.iBlockTypeStorage.AcbStore.Blocks[index];
                
                OpenUi(previous, designView);
            }
        }

        /// <summary>
        /// Close Active UI and display UI for ACB in parameters
        /// </summary>
        /// <param name="next">ACB which UI will be shown</param>
        /// <param name="designView">Whether to create a design AcbUi or not</param>
        private static void OpenUi(ControlBlock next, bool designView)
        {
            // All open UIs close first so the old block's windows do not stay alongside the new
            // ones.
            GuiDisplayer.GetSingleton().CloseAllUis();
            var nextUi = new AcbUi(next);
            nextUi.ActivateGui(GuiActivateType.RequireMovement);
            if (designView)
            {
                // The design view opens after the main UI, on top of it, only when the caller was
                // in design view.
                var nextViewUi = new AcbBlueprintViewUi(next);
                nextViewUi.ActivateGui(GuiActivateType.RequireMovement);
            }
        }
    }
}
