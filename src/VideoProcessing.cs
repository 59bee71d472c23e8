/*
 * Forwards game pause and unpause to every video block in the construct's video screen store,
 * after the base module has handled the event.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Modding;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Timing;

[ConstructModule(typeof(IVideoProcessing), typeof(IVideoProcessingRestricted))]
public class VideoProcessing : MainConstructModule, IVideoProcessing, IVideoProcessingRestricted, SeltaVel.Modding.IRestrictedModuleInterface, SeltaVel.Modding.IFullModuleInterface
{
    public VideoProcessing(MainConstruct C)
        : base(C)
    {
    }

    protected override void CleanUp(SeltaVel.Common.Modules.CleanUpPhase phase)
    {
    }

    public override void GamePaused()
    {
        // The base handling runs first, and then each screen is notified in the order the store
        // lists them.
        base.GamePaused();
        foreach (VideoBlock item in base._construct.iBlockTypeStorage.VideoScreenStore.Blocks)
        {
            item.OnGamePaused();
        }
    }

    public override void GameUnPaused()
    {
        base.GameUnPaused();
        foreach (VideoBlock item in base._construct.iBlockTypeStorage.VideoScreenStore.Blocks)
        {
            item.OnGameUnPaused();
        }
    }
}
