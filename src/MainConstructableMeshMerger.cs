/*
 * Per-construct module that copies four configured materials, hands out the copies whenever a
 * chunk asks for one of those materials, and fills each copy's detail albedo slot with a texture
 * downloaded from the matching Data reference. The constructor wires a chain for each slot: a text
 * change calls SetUrl on that slot's UrlImage, a finished download calls the slot's Changed
 * handler, and a size change rescales the texture. Copies and images are destroyed in the middle
 * clean-up phase. The module also cycles the special build views and switches shrink or a special
 * view back off once this construct stops being the one being built.
 */
using System;
using SeltaVel.Common.ChunkControls;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.UrlLoading;
using UnityEngine;

[ConstructModule(typeof(IChunkControls), typeof(IChunkControlsRestricted))]
public class MainConstructableMeshMerger : MainConstructableMeshMergerCommon<MainConstruct,Block,BlockPart>
{
    /// <summary>
    /// The change actions are attached to the objects Data holds when the constructor runs, so
    /// assigning a new CustomMapData later leaves those handlers on the old values.
    /// </summary>
    public CustomMapData Data { get; set; } = new CustomMapData(1);
    /// <summary>
    /// One downloader per slot, fed by the matching Data string and emptied in
    /// CleanUpInstancedTextures.
    /// </summary>
    private UrlImage _alloyImage = new UrlImage();
    private UrlImage _metalImage = new UrlImage();
    private UrlImage _heavyArmourImage = new UrlImage();
    private UrlImage _wingImage = new UrlImage();

    /// <summary>
    /// Copy and runtime id pairs. They stay null and -1 until CreateMaterialInstances finds the
    /// definition, so an unfound slot is never matched in GetInstancedMaterialIfNeeded and its
    /// handlers do nothing.
    /// </summary>
    private Material _alloyMaterialInstance = null;
    private int _alloyRuntime = -1;
    private Material _metalMaterialInstance = null;
    private int _metalRuntime = -1;
    private Material _heavyArmourMaterialInstance = null;
    private int _heavyArmourRuntime = -1;
    private Material _wingMaterialInstance = null;
    private int _wingRuntime = -1;

    public MainConstructableMeshMerger(MainConstruct c) : base(c)
    {
        // Runs before the change actions are attached, so any handler that fires afterwards
        // already finds the copies in place.
        CreateMaterialInstances();
        // Only the URL is passed on here. The texture reaches the material later, through
        // fnOnDownload, once the download completes.
        Data.Alloy.SetChangeAction((s, sold, type) => _alloyImage.SetUrl(s));
        _alloyImage.fnOnDownload = txt => AlloyChanged(txt);
        Data.AlloySize.SetChangeAction(AlloySizeChanged);

        Data.Metal.SetChangeAction((s, sold, type) => _metalImage.SetUrl(s));
        Data.MetalSize.SetChangeAction(MetalSizeChanged);
        _metalImage.fnOnDownload = txt => MetalChanged(txt);

        Data.HeavyArmour.SetChangeAction((s, sold, type) => _heavyArmourImage.SetUrl(s));
        Data.HeavyArmourSize.SetChangeAction(HeavyArmourSizeChanged);
        _heavyArmourImage.fnOnDownload = txt => HeavyArmourChanged(txt);

        Data.Wing.SetChangeAction((s, sold, type) => _wingImage.SetUrl(s));
        Data.WingSize.SetChangeAction(WingSizeChanged);
        _wingImage.fnOnDownload = txt => WingChanged(txt);
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
        base.CleanUp(phase);

        // The copies are destroyed in the Middle phase only, after the base clean-up for that
        // phase has run.
        if (phase == CleanUpPhase.Middle) CleanUpInstancedTextures();
    }

    /// <summary>
    /// Replaces the caller's material only when the runtime id matches a slot, and otherwise leaves
    /// it as it is. For example, a matDef whose RuntimeId equals _metalRuntime receives the metal
    /// copy, so every chunk drawing that material shows this construct's detail texture.
    /// </summary>
    public override void GetInstancedMaterialIfNeeded(ComponentId matDef, ref Material material)
    {
        if (matDef.RuntimeId == _alloyRuntime)
            material = _alloyMaterialInstance;

        if (matDef.RuntimeId == _metalRuntime)
            material = _metalMaterialInstance;

        if (matDef.RuntimeId == _heavyArmourRuntime)
            material = _heavyArmourMaterialInstance;

        if (matDef.RuntimeId == _wingRuntime)
            material = _wingMaterialInstance;
    }

    public override void ToggleSpecialView()
    {
        // Steps through eight views in a fixed order and wraps from WetBodyWithClothFlags back to
        // StandardView. A view outside this chain is left unchanged.
        if (SpecialView == SpecialBuildView.StandardView)
            SpecialView = SpecialBuildView.StaticAerodynamics;
        else if (SpecialView == SpecialBuildView.StaticAerodynamics)
            SpecialView = SpecialBuildView.StaticWithFlags;
        else if (SpecialView == SpecialBuildView.StaticWithFlags)
            SpecialView = SpecialBuildView.StaticWithClothFlags;
        else if (SpecialView == SpecialBuildView.StaticWithClothFlags)
            SpecialView = SpecialBuildView.Water;
        else if (SpecialView == SpecialBuildView.Water)
            SpecialView = SpecialBuildView.WaterWithClothFlags;
        else if (SpecialView == SpecialBuildView.WaterWithClothFlags)
            SpecialView = SpecialBuildView.WetBody;
        else if (SpecialView == SpecialBuildView.WetBody)
            SpecialView = SpecialBuildView.WetBodyWithClothFlags;
        else if (SpecialView == SpecialBuildView.WetBodyWithClothFlags)
            SpecialView = SpecialBuildView.StandardView;

        // Redraws the chunks so the newly chosen view actually appears on the construct.
        _construct.ChunksNeedRedrawn();
    }

    /// <summary>
    /// Returns true when it changed state during this call. Shrink is checked first and returns at
    /// once, so a special view waits for the next frame before it is reset.
    /// </summary>
    public override bool UpdateMeshesOncePerFrame()
    {
        if (ShrinkMeshes)
        {
            I_All_cInterface bInterface = ClientInterface.GetInterface();
            // If the interface is null, the negated part is true and || stops there, so
            // Get_I_All_cBuild is never called on null. The state is also reset when another
            // construct is being built or the build is inactive.
            if (!(bInterface != null && _construct == bInterface.Get_I_All_cBuild().GetCC()) || bInterface.Get_I_All_cBuild().IsInactive())
            {
                ToggleShrink();
                return true;
            }
        }

        if (SpecialView != SpecialBuildView.StandardView)
        {
            I_All_cInterface bInterface = ClientInterface.GetInterface();

            if (!(bInterface != null && _construct == bInterface.Get_I_All_cBuild().GetCC()) || bInterface.Get_I_All_cBuild().IsInactive())
            {
                SpecialView = SpecialBuildView.StandardView;
                return true;
            }
        }

        return false;
    }

    public override ulong UniqueSetId => 1324350;

    private void CreateMaterialInstances()
    {
        // Materials are copied only in game. Each of the four definitions is looked up
        // independently, so a missing one leaves only its own slot empty.
        if (Constants.Get.IsInGame)
        {
            if (Configured.i.Materials.Find(new Guid("1964fbbf-bdc4-419f-b6cf-a9788086e8d6"), out MaterialDefinition matAlloy))
            {

                // The Material(Material) constructor makes a copy, so texture and keyword changes
                // stay on this construct and never reach the shared configured material.
                _alloyMaterialInstance = new Material(matAlloy.Material);
                _alloyRuntime = matAlloy.ComponentId.RuntimeId;
            }

            if (Configured.i.Materials.Find(new Guid("db8a891d-1ab0-4665-b643-0ab458289332"), out MaterialDefinition matMetal))
            {

                _metalMaterialInstance = new Material(matMetal.Material);
                _metalRuntime = matMetal.ComponentId.RuntimeId;
            }

            if (Configured.i.Materials.Find(new Guid("323d0ea2-0a02-4ad9-84fb-6e03dc624d76"), out MaterialDefinition matHeavyArmour))
            {

                _heavyArmourMaterialInstance = new Material(matHeavyArmour.Material);
                _heavyArmourRuntime = matHeavyArmour.ComponentId.RuntimeId;
            }

            if (Configured.i.Materials.Find(new Guid("3ad70f95-85f5-4b55-8770-b9c91274ed66"), out MaterialDefinition matWing))
            {

                _wingMaterialInstance = new Material(matWing.Material);
                _wingRuntime = matWing.ComponentId.RuntimeId;
            }
        }
    }

    /// <summary>
    /// Scales the new texture by the current slider value, so a texture that arrives after a size
    /// change still uses that size. For example, AlloySize 0.25 gives Vector2(0.25, 0.25).
    /// </summary>
    private void AlloyChanged(Texture tex)
    {
        if (_alloyMaterialInstance != null)
        {
            _alloyMaterialInstance.EnableKeyword("_DETAIL");
            _alloyMaterialInstance.SetTexture("_DetailAlbedoMap", tex);
            _alloyMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(Data.AlloySize.Us, Data.AlloySize.Us));
        }
    }

    /// <summary>
    /// Rescales only and keeps the current texture. The keyword is enabled again so resizing also
    /// works before any texture has arrived.
    /// </summary>
    private void AlloySizeChanged(float newSize, float oldSize, ChangeFunctionCallType changeType)
    {
        if (_alloyMaterialInstance != null)
        {
            _alloyMaterialInstance.EnableKeyword("_DETAIL");
            _alloyMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(newSize, newSize));
        }
    }

    /// <summary>
    /// Same steps as the alloy handler, applied to the metal copy and MetalSize.
    /// </summary>
    private void MetalChanged(Texture2D tex)
    {
        if (_metalMaterialInstance != null)
        {
            _metalMaterialInstance.EnableKeyword("_DETAIL");
            _metalMaterialInstance.SetTexture("_DetailAlbedoMap", tex);
            _metalMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(Data.MetalSize.Us, Data.MetalSize.Us));
        }
    }

    private void MetalSizeChanged(float newSize, float oldSize, ChangeFunctionCallType changeType)
    {
        if (_metalMaterialInstance != null)
        {
            _metalMaterialInstance.EnableKeyword("_DETAIL");
            _metalMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(newSize, newSize));
        }
    }

    /// <summary>
    /// Same steps for the heavy-armour copy, scaled by HeavyArmourSize.
    /// </summary>
    private void HeavyArmourChanged(Texture2D tex)
    {
        if (_heavyArmourMaterialInstance != null)
        {
            _heavyArmourMaterialInstance.EnableKeyword("_DETAIL");
            _heavyArmourMaterialInstance.SetTexture("_DetailAlbedoMap", tex);
            _heavyArmourMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(Data.HeavyArmourSize.Us, Data.HeavyArmourSize.Us));
        }
    }

    private void HeavyArmourSizeChanged(float newSize, float oldSize, ChangeFunctionCallType changeType)
    {
        if (_heavyArmourMaterialInstance != null)
        {
            _heavyArmourMaterialInstance.EnableKeyword("_DETAIL");
            _heavyArmourMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(newSize, newSize));
        }
    }

    /// <summary>
    /// Same steps for the wing copy, scaled by WingSize.
    /// </summary>
    private void WingChanged(Texture2D tex)
    {
        if (_wingMaterialInstance != null)
        {
            _wingMaterialInstance.EnableKeyword("_DETAIL");
            _wingMaterialInstance.SetTexture("_DetailAlbedoMap", tex);
            _wingMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(Data.WingSize.Us, Data.WingSize.Us));
        }
    }

    private void WingSizeChanged(float newSize, float oldSize, ChangeFunctionCallType changeType)
    {
        if (_wingMaterialInstance != null)
        {
            _wingMaterialInstance.EnableKeyword("_DETAIL");
            _wingMaterialInstance.SetTextureScale("_DetailAlbedoMap", new Vector2(newSize, newSize));
        }
    }

    /// <summary>
    /// Uses the same in-game check as CreateMaterialInstances, the only place the copies are
    /// created. It destroys the four material copies with Unity's Object.Destroy and then releases
    /// each downloaded image.
    /// </summary>
    private void CleanUpInstancedTextures()
    {
        if (Constants.Get.IsInGame)
        {
            if (_alloyMaterialInstance != null)
            {
                UnityEngine.Object.Destroy(_alloyMaterialInstance);
                UnityEngine.Object.Destroy(_metalMaterialInstance);
                UnityEngine.Object.Destroy(_heavyArmourMaterialInstance);
                UnityEngine.Object.Destroy(_wingMaterialInstance);

                _alloyImage.DestroyImage();
                _metalImage.DestroyImage();
                _heavyArmourImage.DestroyImage();
                _wingImage.DestroyImage();
            }
        }
    }
}
