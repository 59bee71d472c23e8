/*
 * Moves an orbit camera onto a block for a UI and releases it when that UI closes. An instance
 * built with enabled false never touches the camera. While a guide is open, neither focusing nor
 * releasing happens. The last focused block is remembered, so repeated calls for the same block
 * don't reset the camera.
 */
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.Guides;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class UiCamFocusSystem
    {
        private readonly bool _enabled;
        /// <summary>
        /// Cleared on release, so the next SetCameraFocus re-targets the camera even for the same
        /// block.
        /// </summary>
        private Block _currentFocus = null;
        
        
        public UiCamFocusSystem(bool enabled)
        {
            _enabled = enabled;
        }

        public void OnDeactivateGui()
        {
            if (_enabled)
            {
                // If a guide is open at close, the camera is kept and _currentFocus stays set, so
                // a later call for the same block does nothing.
                if (GuideUi.IsAGuideOpen == false)
                {
                    ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded();
                    _currentFocus = null;
                }
            }
        }
        
        
        public void SetCameraFocus(Block b)
        {
            if (_enabled)
            {
                if (b != null)
                {
                    if (GuideUi.IsAGuideOpen == false)
                    {
                        // Skips the camera call when the block is already focused, so calling this
                        // every frame is cheap.
                        if (_currentFocus != b)
                        {
                            _currentFocus = b;
                            // The target position stays valid only while the block is assembled.
                            ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new PositionReturnBlock(b, SeltaVel.Core.Returns.PositionReturnBlockValidRequirement.ValidWhenAssembled));
                        }
                        
                    }
                }
            }
        }
    }
}
