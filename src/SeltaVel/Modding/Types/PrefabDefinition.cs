/*
 * Describes a prefab or subobject stored as a blueprint file in the assets folder and loads it
 * lazily to learn its resource cost. The Cost getter runs LoadPrefab on its first read, and Flush
 * reloads every time. A missing file leaves the prefab null, zeroes the material cost and hides
 * the entry from the inventory. GetPrefab returns only what a load has already produced. The
 * editor GUI sets the file name and the prefab/subobject flag, and the tooltip shows the cost and
 * which kind this is.
 */
using System.Text;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Helper;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace SeltaVel.Modding.Types
{
    public class PrefabDefinition : InventoryItemBaseClass
    {
        public new static ILocFile _locFile = Loc.GetFile("Modding_Types_PrefabDefinition");

        [JsonIgnore]
        private SavedSubObject _prefab;

        public override InventoryObjectType GetInventoryObjectType()
        {
            return IsPrefab ? InventoryObjectType.Prefab : InventoryObjectType.SubObject;
        }

        public bool IsPrefab { get; set; }

        public string PrefabFileNameAndExtension { get; set; }

        /// <summary>
        /// Set by LoadPrefab, so the Cost getter loads the file at most once.
        /// </summary>
        private bool _prefabAttemptedToLoad;

        /// <summary>
        /// Starts as an empty packet, so Cost always has something to return and the missing-file
        /// branch can write Material directly.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        private ResourcePacket _cost = new ResourcePacket();

        public PrefabDefinition()
        {
            PrefabFileNameAndExtension = "";
            IsPrefab = true;
        }

        public override void TagUsedFiles(AssetDeleter deleter)
        {
            // Marks the referenced blueprint file as in use, so the asset deleter keeps it.
            deleter.DontDelete(PrefabFileNameAndExtension, _locFile.Get("String_ReferencedPrefab", "It's a referenced prefab", true));
        }

        public override ToolTip GetToolTip()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("<color=cyan>{0}</color>", DisplayName.ToString()).AppendLine();
            stringBuilder.AppendLine(Description.ToString());
            stringBuilder.AppendLine();
            // Reading Cost here may load the blueprint from disk the first time the tooltip is
            // built. A material cost of zero, for example when the file is missing, leaves out the
            // cost line.
            if (Cost.Material > 0f)
            {
                stringBuilder.AppendFormat(
                        _locFile.Format("Tip_MaterialCost", "Material Cost: <b>{0}</b>", Cost.Material).ColorThisString(ResourceParameters.GetColor(enumResourceType.material)))
                    .AppendLine();
            }

            stringBuilder.AppendLine();
            if (IsPrefab)
                stringBuilder.AppendLine(
                    _locFile.Get("Tip_CollectionOfBlocksPrefab", "<i><color=cyan>This is a prefab- a collection of blocks that can be placed together to save time</color></i>", true));
            else
                stringBuilder.AppendLine(
                    _locFile.Get("Tip_CollectionOfBlocksSubobject", "<i><color=yellow>This is a subobject- a turret or spinner with a collection of blocks that can be placed down onto the hull</color></i>", true));

            return new ToolTip(stringBuilder.ToString(), 200f)
            {
                TipWidth = new ScaledSizing(360f, Dimension.X)
            };
        }

        public override void GuiEditor()
        {
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Identifier", "Identifier", true), ComponentId,
                true, null,
                new ToolTip(_locFile.Get("Display_Identifier_Tip", "The unique identifier for this prefab/subobject", true),
                    200f));
            base.GuiEditor();
            PrefabFileNameAndExtension = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_Prefab/SubobjectFile", "Prefab/Subobject file name and extension", true), PrefabFileNameAndExtension,
                new ToolTip(_locFile.Get("Input_Prefab/SubobjectFile_Tip", "Place the prefab/subobject in the assets folder and put the name and extension here", true),
                    200f));
            CaseSense.Check(AssetsFolderWithSlash, PrefabFileNameAndExtension);
            IsPrefab = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_IsPrefab", "Is Prefab? (Untick for sub object)", true), IsPrefab,
                new ToolTip(_locFile.Get("Toggle_IsPrefab_Tip", "Untick this for a sub object", true), 200f));
        }

        public override bool CanYouPlaceOnThis(IAllConstructBlock C)
        {
            return true;
        }

        public SavedSubObject GetPrefab()
        {
            // The field stays null until LoadPrefab finds the file, so a caller gets null before
            // the first Cost read or Flush, and also after a failed load.
            if (_prefab != null)
            {
                // This is overwritten on every call, so the stamp from the profile manager
                // replaces whatever the blueprint file stored.
                _prefab.Blueprint.AuthorDetails = ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp();
                _prefab.AnalyticsName = ComponentId.Name;
            }

            return _prefab;
        }

        private void LoadPrefab()
        {
            _prefabAttemptedToLoad = true;
            string filepath = AssetsFolderWithSlash + PrefabFileNameAndExtension;
            BlueprintFile blueprintFile = new BlueprintFile(new FilesystemFileSource(filepath, false), true);
            if (blueprintFile.Exists)
            {
                _prefab = new SavedSubObject(blueprintFile.Load(false));
                // The loaded blueprint's cost replaces the packet object, so later Cost reads
                // return that packet.
                _cost = _prefab.ResourceCost;
                _prefab.Name = DisplayName.ToString();
            }
            else
            {
                // Clearing the field here drops an earlier load when Flush runs again after the
                // file has gone.
                _prefab = null;
                _cost.Material = 0f;
                // Nothing here sets this back to true, so a later successful load leaves the entry
                // hidden.
                DisplayOnInventory = false;
            }
        }

        [JsonIgnore]
        public override ResourcePacket Cost
        {
            get
            {
                if (!_prefabAttemptedToLoad)
                    LoadPrefab();
                return _cost;
            }
            set { _cost = value; }
        }

        public override void Flush()
        {
            base.Flush();
            // Reloading on each flush makes a changed file name or file contents take effect.
            LoadPrefab();
        }
    }
}
