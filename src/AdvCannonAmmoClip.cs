/*
 * Stores shells for a connected autoloader. On start it builds a physical shell container from the
 * limits read in ItemSet and, in game, a carried visual object whose transform the container draws
 * shells under. Saved shell ids arrive through SetExtraInfo or the nested data object's
 * network-read list, wait in ShellsToLoad, and LoadSavedShells turns them back into shells once
 * the block has a node. On save, the data object refreshes that list from the container's current
 * shells. A feeler from an autoloader attaches the container to its rack only when the length
 * capacities match. When the block is killed, its shells leave through a living ejector or explode
 * after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.AdvCannonComponents.Shell_Model;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvCannonAmmoClip : AdvCannonComponent
{
    /// <summary>
    /// Shared by all clips, and every Get or Format call below passes an English fallback text.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("APS_AmmoClip");
    
    /// <summary>
    /// Built with id 1u, and ComponentStart points its Clip back at this block so that Save can
    /// read the live container.
    /// </summary>
    public AdvCannonAmmoClip.AdvAmmoData Data { get; set; } = new AdvCannonAmmoClip.AdvAmmoData(1u);

    public ShellRackPhysicalContainer ShellContainer;

    /// <summary>
    /// Maximum shell length in metres, as the tech info labels it. ItemSet overwrites it from the
    /// item's variables, and CheckAccessToFeeler requires the autoloader's rack to carry exactly
    /// the same value.
    /// </summary>
    public float LengthCapacity = 1f;
    public bool RenderShells = true;

    public CarriedObjectReference ShellVisualHolder;

    /// <summary>
    /// Counts death-handling passes since the last repair. A value above zero when a new pass
    /// starts is logged as an error, and a repair in StateChanged resets it.
    /// </summary>
    private int _alreadyExploded = 0;
    
    public override void ItemSet()
    {
        base.ItemSet();
        // ComponentStart copies these fields into the container, so they only take effect if
        // ItemSet has run before it.
        LengthCapacity = item.Code.Variables.GetFloat("LengthCapacity", 1f);
        RenderShells = item.Code.Variables.GetBool("RenderShells", false);
    }

    public override void ComponentStart()
    {
        Data.Clip = this;
        // The container is built from the current fields, with a cap of 64 shells and the item's
        // material for shell rendering.
        ShellContainer = new ShellRackPhysicalContainer(this)
        {
            LengthCapacity = LengthCapacity,
            MaximumShellCount = 64,
            RenderShells = RenderShells,
            ShellMaterialComponentRef = item.MaterialReference
        };

        // Outside the game the visual holder is not created, and VisualisationTransform is left
        // unset.
        if (Constants.Get.IsInGame)
        {
            SpawnVisualShellHolder();
        }
    }

    private void SpawnVisualShellHolder()
    {
        // The new GameObject is registered with the construct or sub-construct carrying this
        // block. Its local offset is then zeroed, and the container draws shells under its
        // transform.
        ShellVisualHolder =
            this.GetConstructableOrSubConstructable()
                .CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this,
                    new GameObject(), LocalPosition, LocalRotation));
        
        ShellVisualHolder.SetLocalPosition(Vector3.zero);
        ShellVisualHolder.SetLocalRotation(Quaternion.identity);

        ShellContainer.VisualisationTransform = ShellVisualHolder.ObjectItself.transform;
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Moves to the list separator and reads every int up to the next separator, or to the
        // array end, as a controller id. The ids are appended, so for example the elements sep,
        // 12, 40, 40 add 12, 40 and 40 to whatever is already queued.
        v.FindDelimiterAndSpoolToIt(DelimiterType.ListSeporator);
        var shellCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ListSeporator);
        for (var i = 0; i < shellCount; i++)
            Data.ShellsToLoad.Add(v.GetNextInt());
    }

    /// <summary>
    /// Returns true when there is nothing to load or all resolvable ids were handled. Ids are
    /// skipped when no controller, valid model or shell at the node's diameter exists for them.
    /// Returns false when paid loading has no stores, which keeps the list for a retry, or when a
    /// load fails, which clears it.
    /// </summary>
    public bool LoadSavedShells(ReloadType reloadType, ResourceStoreCollection resourceStores)
    {
        // Without a node there is no shell diameter, so the ids stay queued for a later call.
        if (Node == null || Data.ShellsToLoad.Count == 0) return true;
        if (reloadType != ReloadType.Free && resourceStores == null) return false;
        for (var i = 0; i < Data.ShellsToLoad.Count; i++)
        {
            // The main construct's store is searched first, and the sub-construct's store only
            // when this block sits on one.
            var ammoController = MainConstruct.iBlockTypeStorageSpecific.AmmoControllerStore.FindById(Data.ShellsToLoad[i]);
            if (ammoController == null && IsOnSubConstructable)
                ammoController = SubConstruct.iBlockTypeStorageSpecific.AmmoControllerStore.FindById(Data.ShellsToLoad[i]);
            if (ammoController == null || !ammoController.HasModel || !ammoController.ShellModelPartsAndmesh.ShellValid) continue;
            var shellAtDiameter = ammoController.GetShellAtDiameter(Node.ShellDiameter);
            if (shellAtDiameter == null) continue;
            // The first shell without room ends the loop, and the list is cleared below, so any
            // ids after it are not loaded.
            if (!ShellContainer.IsThereRoomForShell(shellAtDiameter)) break;
            if (ShellContainer.LoadShell(reloadType, resourceStores, shellAtDiameter)) continue;
            Data.ShellsToLoad.Clear();
            return false;
        }
        Data.ShellsToLoad.Clear();
        return true;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.Killed)
        {
            // Killing the block sends its shells to ejection or explosion.
            WeveDiedSoEjectOrExplodeAllShells();
        }

        if (change.IsLostToConstructOrConstructLost)
        {
            // Removal from the construct discards the shells, passing false to DiscardAll.
            ShellContainer.DiscardAll(false);
        }

        if (change.IsRepaired)
        {
            // After a repair, a later death counts as a first pass again and is not logged.
            _alreadyExploded = 0;
        }
    }
    
    public virtual void WeveDiedSoEjectOrExplodeAllShells()
    {
        // Clients return at once, so shell removal, ejection and explosions run only where
        // Net.IsClient is false.
        if (Net.IsClient) return;
        
        if (_alreadyExploded > 0)
            AdvLogger.LogError($"We've already exploded {_alreadyExploded} times");

        _alreadyExploded++;

        // The list is copied before DiscardAll runs, so the ejection and the delayed explosion
        // still have the shells to work with.
        var shellsTemp = new List<ShellModel>(ShellContainer.ShellList);
        // Ejection needs a rack that has at least one living ejector. In every other case,
        // including a missing rack, the shells explode.
        var alive = ShellContainer.Rack != null &&
                    ShellContainer.Rack.Ejectors.Count > 0 &&
                    ShellContainer.Rack.Ejectors.Any(t => t.IsAlive);

        // DiscardAll receives true only on the explode path.
        ShellContainer.DiscardAll(!alive);

        if (alive)
        {
            var ejector =
                ShellContainer.Rack.Ejectors.First(t => t.IsAlive);

            ShellConstants.EjectShellList(shellsTemp, ejector.WorldEjectionPoint,
                ejector.WorldEjectionDirection, ejector.Speed,
                MainConstruct.GunnerReward, this.GetConstructableOrSubConstructable());
        }
        else
        {
            // The position, rotation, damager and construct are captured now because the explosion
            // runs after GetADelay's delay. The damager falls back to the gunner reward when
            // GetDamager returns null.
            var cachedLocalPosition = LocalPosition;
            var cachedGameWorldRotation = GameWorldRotation;
            var cachedGunnerReward =
                this.MainConstruct.GetDamager() ??
                this.MainConstruct.GunnerReward;
            var cachedConstruct = this.GetConstructableOrSubConstructable();

            CoroutineLaunch.Invoke(
                () => ShellRackExplosions.ExplodeShellList(shellsTemp, cachedLocalPosition, cachedGameWorldRotation,  cachedGunnerReward, cachedConstruct),
                ShellRackExplosions.GetADelay());
        }
    }

    protected override bool CheckAccessToFeeler(AdvCannonFeeler feeler)
    {
        return feeler.lastShellRack != null &&
               feeler.lastShellRack.LengthCapacity == LengthCapacity && CheckFullFace(feeler);
    }

    protected override int ConnectionType => 1;

    /// <summary>
    /// Records which way the autoloader lies, then adds the container to the rack the feeler last
    /// passed. A missing rack is logged as an error.
    /// </summary>
    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        if (feeler.lastShellRack != null)
        {
            ShellContainer.OrientationToAutoloader = feeler.autoloaderLocalDirection;
            feeler.lastShellRack.AddPhysicalContainer(ShellContainer);
        }
        else
        {
            AdvLogger.LogError("An auto-loader should be available");
        }
    }
    
    public override float GetContentMaterialCostForBlueprint()
    {
        return ShellContainer.TotalShellCost;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Ammo clip"),
            _locFile.Get("SpecialDescription", "Stores shells for the connected autoloader"));
        
        var segment = new ProTipSegment_LinesOfText(700);

        // Capacity is looked up by diameter in whole millimetres, and the diameter is shown the
        // same way. For example, a rack diameter of 0.12 m displays as 120mm.
        if (ShellContainer.ShellCount > 0)
        {
            segment.AddExtraLine(_locFile.Format("ShellCount", "Rack containing <<{0}/{1}>> shells",
                ShellContainer.ShellCount,
                ShellContainer.MaximumRoundCountForDiameter(
                    Rounding.FloatMToIntMm(ShellContainer.Rack.Diameter))));
            segment.AddExtraLine(_locFile.Format("TotalCost", "Total material cost of shells <<{0}>>", Rounding.R1(ShellContainer.TotalShellCost)));
            segment.AddExtraLine(_locFile.Format("ShellDiameter", "Shell diameter <<{0}mm>>", Rounding.R0(ShellContainer.Rack.Diameter * 1000f)));
        }
        else
        {
            segment.AddExtraLine(_locFile.Get("NoShells","Rack containing no shells."));
        }

        tip.Add(segment, Position.AtEnd); 

        // Mirrors the explode branch of the death handling for an existing rack: there is no
        // living ejector and shells are held, so the tooltip warns of the explosion.
        if (ShellContainer.Rack != null && (ShellContainer.Rack.Ejectors.Count == 0 || !ShellContainer.Rack.Ejectors.Any( t=> t.IsAlive)) && ShellContainer.ShellList.Count > 0)
        {
            ShellRackPhysicalContainer.AppendDestructionToolTip(tip,ShellContainer.ShellList,400);
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to an APS autoloader or an ammo clip.");
    }
    
    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo", "Maximum shell length [m]"),
            LengthCapacity);
    }

    public class AdvAmmoData : PrototypeSystem
    {
        /// <summary>
        /// Serialises Save calls on this data object, so that the refresh of ShellsToLoad and the
        /// base save are not interleaved.
        /// </summary>
        private readonly object LOCK = new object();
        
        public AdvCannonAmmoClip Clip;
        
        [JetBrains.Annotations.NotNull]
        [VariableModifier(SaveModifier.ReadNetwork)]
        [LocalVariableScraped(0U, "###APS_AmmoClip.Attribute_OfShells", "List of shells", "The list of shells")]
        public IntList ShellsToLoad { get; } = new IntList();

        public AdvAmmoData(uint uniqueId) : base(uniqueId)
        {
        }

        public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
        {
            lock (LOCK)
            {
                try
                {
                    // The list is refreshed from live shells only while writing and only once a
                    // clip is linked.
                    if (s.Writing && Clip != null)
                    {
                        var id = Clip.ShellContainer.ShellList
                            .Select(t => t.PartsAndMesh.CustomiserId)
                            .ToArray();

                        // An empty container replaces the list only when the list is already
                        // empty, so ids still waiting for LoadSavedShells survive a save. For
                        // example, a list of 7, 7 with an empty container is kept, while a
                        // container holding shell 3 makes the list 3.
                        if (id.Length != 0 || ShellsToLoad.Count == 0)
                        {
                            ShellsToLoad.Clear();
                            foreach (var i in id)
                                ShellsToLoad.Add(i);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception empties the list, so the base save writes no shells rather
                    // than a partial list.
                    AdvLogger.LogException("Unhandled exception in AdvCannonAmmoClip.Save(). Will save no shells.", ex);
                    ShellsToLoad.Clear();
                }

                base.Save(s, criteria);
            }
        }
    }
}
