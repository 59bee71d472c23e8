/*
 * Describes a modded character item, such as a weapon or skill shown on a character sheet tab, and
 * turns it into live Unity objects. Its saved settings are edited through GuiEditor and handed to
 * the linker in PostLoadInitiate. These settings cover names, prefab source and ID, asset bundle
 * and icon references, the code class name and flags. Flush calls LoadPrefab, which builds a
 * hidden template GameObject from an asset bundle, from Resources, or as an empty placeholder.
 * MakeItem clones that template and attaches the component class named by Code.ClassName, so Flush
 * must run before MakeItem. Fields marked JsonIgnore hold only runtime state: the template, the
 * thumbnail cache and per-slot multiplayer instances.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using static ModdingDropDownsFtd;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
    public class CharacterItemDefinition : ModComponentAbstract
    {
        /// <summary>
        /// Shared by all instances; loaded once by the static constructor and used for every
        /// localised label, tooltip and placeholder prefab name below.
        /// </summary>
        public static ILocFile _locFile;

        public ReferenceToComponentId IconReference { get; set; } = new ReferenceToComponentId();
        public ReferenceToComponentId AssetBundleReference { get; set; } = new ReferenceToComponentId();
        public LocalStringScraped ShortName { get; set; } = new LocalStringScraped("");
        public LocalStringScraped DisplayName { get; set; } = new LocalStringScraped("");
        public enumCharacterSheetTab Tab { get; set; } = enumCharacterSheetTab.weapons;
        /// <summary>
        /// Chooses where LoadPrefab looks for prefabID: client means an asset bundle found through
        /// AssetBundleReference, resources means Unity's Resources folder; any other value loads
        /// nothing and ends in the warning placeholder.
        /// </summary>
        public ModSource PrefabSource { get; set; } = ModSource.client;
        public bool TwoHanded { get; set; } = true;
        /// <summary>
        /// A public field rather than a property, set through the usage drop-down in GuiEditor and
        /// defaulting to server.
        /// </summary>
        public enumSkillUsage usage = enumSkillUsage.server;

        /// <summary>
        /// Per-slot runtime instances for multiplayer, fixed at 32 slots; the accessors below index
        /// the arrays directly, so a slot outside 0 to 31 throws IndexOutOfRangeException.
        /// </summary>
        [JsonIgnore]
        public GameObject[] linkedInstanceMP = new GameObject[32];

        [JsonIgnore]
        public CharacterItem[] linkedInstanceCharacterItemMP = new CharacterItem[32];

        [JsonIgnore]
        public Texture2D Thumbnail = null;

        /// <summary>
        /// Set on the first GetThumbnail call whether or not an icon was found, so a failed lookup
        /// is not repeated later.
        /// </summary>
        [JsonIgnore]
        bool _checkedForThumbnail = false;

        /// <summary>
        /// Inactive template built by LoadPrefab and cloned by MakeItem; it stays null until Flush
        /// has run outside unit tests.
        /// </summary>
        [JsonIgnore]
        private GameObject _linkedPrefab;
        [JsonIgnore]
        public GameObject linkedInstance;
        [JsonIgnore]
        public CharacterItem linkedInstanceCharacterItem;

        static CharacterItemDefinition()
        {
            _locFile = Loc.GetFile("Modding_Types_CharacterItemDefinition");
        }

        /// <summary>
        /// Gives new items a placeholder name and sets the code class to CharacterItem, the class
        /// that the Code Options tooltip asks modders to extend.
        /// </summary>
        public CharacterItemDefinition() : base ()
        {
            ComponentId.Name = "New Character Item";
            Code = new BaseCodeDefinition();
            Code.ClassName = "CharacterItem";
        }

        public bool DesignerOnly { get; set; }

        protected override void CalledOnDeserialise()
        {
            base.CalledOnDeserialise();

            // When the stored display name is not worth scraping, the component name is copied in,
            // so the item still has English text to show and localise.
            if (!DisplayName.WorthScraping)
                DisplayName.ScrapableEnglish = base.ComponentId.Name;
        }

        public string prefabID { get; set; }

        public BaseCodeDefinition Code { get; set; }

        /// <summary>
        /// Resolves the icon at most once: the first call looks up IconReference among the
        /// configured UI elements and caches its texture. Every later call returns the cached
        /// value, which stays null if the reference was invalid or not found.
        /// </summary>
        public Texture2D GetThumbnail()
        {
            ITexSource image = null;
            if (!_checkedForThumbnail)
            {
                _checkedForThumbnail = true;
                if (IconReference.IsValidReference && Configured.i.UiElements.Find(IconReference.Reference.Guid, out image))
                {
                    Thumbnail = image.Texture;
                    return Thumbnail;
                }
            }
            return Thumbnail;
        }

        public override void Flush()
        {
            base.Flush();
            // Unit tests skip prefab loading, so no GameObjects are created and _linkedPrefab
            // keeps its previous value.
            if (!Constants.Get.IsUnitTesting)
            {
                LoadPrefab();
            }
        }

        /// <summary>
        /// Every branch leaves _linkedPrefab non-null, either loaded or a named placeholder. The
        /// template is then deactivated so it never shows or runs in the scene; MakeItem activates
        /// only its clones.
        /// </summary>
        private void LoadPrefab()
        {
            // check for a prefab ID, null is allowed at this point
            if (string.IsNullOrEmpty(this.prefabID))
            {
                // With no prefab ID the item gets an empty GameObject named after the component;
                // for a component named Pistol the English text gives "Pistol default prefab".
                this._linkedPrefab = new GameObject(CharacterItemDefinition._locFile.Format("String_DefaultPrefab", "{0} default prefab", new object[] { this.ComponentId.Name }));
            }
            else
            {
                if (this.PrefabSource == ModSource.client)
                {
                    AssetBundleDefinition assetBundleDefinition;
                    if (Configured.i.AssetBundles.Find(this.AssetBundleReference.Reference, out assetBundleDefinition))
                    {
                        GameObject gameObject;
                        if (assetBundleDefinition.Loader.GetThing<GameObject>(this.prefabID, out gameObject))
                        {
                            // Instantiates a copy rather than keeping the bundle asset itself, so
                            // deactivating the template later affects only this copy.
                            this._linkedPrefab = UnityEngine.Object.Instantiate<GameObject>(gameObject);
                        }
                    }
                }
                else if (this.PrefabSource == ModSource.resources)
                {
                    // resource load type
                    GameObject resource = Resources.Load<GameObject>(this.prefabID);
                    if (resource != null)
                    {
                        this._linkedPrefab = UnityEngine.Object.Instantiate<GameObject>(resource);
                    }
                }
                // check for null, assign default prefab if so
                if (this._linkedPrefab == null)
                {
                    // Reached when the bundle or asset is not found, the resource is absent, or
                    // PrefabSource is neither client nor resources; the "(!)" suffix on the
                    // placeholder name marks this fallback in the scene.
                    AdvLogger.LogWarning("Unable to find prefab " + this.prefabID + " for Character Item " + this.ComponentId.Name + "!", (LogOptions)26);
                    this._linkedPrefab = new GameObject(CharacterItemDefinition._locFile.Format("String_DefaultPrefab2", "{0} default prefab (!)", new object[] { this.ComponentId.Name }));
                }
            }
            // finalise settings
            this._linkedPrefab.SetActive(false);
        }

        /// <summary>
        /// Needs Flush to have set _linkedPrefab. It clones the inactive template at the origin and
        /// activates the clone, then parents it.
        /// </summary>
        public GameObject MakeItem(Transform parent)
        {

            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._linkedPrefab, Vector3.zero, Quaternion.identity);
            gameObject.SetActive(true);
            gameObject.transform.parent = parent;
            // Setting the parent keeps the world pose, so local rotation and position are reset
            // afterwards to place the item exactly at the parent's origin.
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localPosition = Vector3.zero;
            Type type;
            // The class is found by name among the registered class types and added as a
            // component. If the name is unknown, the error is logged and the clone is returned
            // without any code component attached.
            if (Constants.Get.ClassTypes.AllTypes.TryGetValue(this.Code.ClassName, out type))
            {
                gameObject.AddComponent(type);
            }
            else
            {
                AdvLogger.LogError("Unable to find a class " + this.Code.ClassName + " to attach to prefab " + this.prefabID + " for Character Item " + this.ComponentId.Name + "!", (LogOptions)26);
            }
            return gameObject;

        }

        public GameObject GetLinkedInstanceMP(int i)
        {
            return this.linkedInstanceMP[i];
        }

        /// <summary>
        /// Plain assignment: whatever object was already in the slot is replaced, not destroyed.
        /// </summary>
        public void SetLinkedInstanceMP(int i, GameObject GO)
        {
            this.linkedInstanceMP[i] = GO;
        }

        public CharacterItem GetLinkedInstanceCharacterItemMP(int i)
        {
            return this.linkedInstanceCharacterItemMP[i];
        }

        public void SetLinkedInstanceCharacterItemMP(int i, CharacterItem CI)
        {
            this.linkedInstanceCharacterItemMP[i] = CI;
        }

        /// <summary>
        /// Draws the editor in a fixed order; each editor call returns the possibly edited value,
        /// which is written straight back, so edits apply on the same GUI pass.
        /// </summary>
        public override void GuiEditor()
        {
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Identifier", "Identifier", true), ComponentId, true, (Action<ComponentId>)null, new ToolTip(_locFile.Get("Display_Identifier_Tip", "The unique identifier for this character item", true), 200f), (Action)null);
            base.GuiEditor();
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_CharacterItemOptions", "Character Item Options", true), new ToolTip(_locFile.Get("Header_CharacterItemOptions_Tip", "Settings specific to Character Items", true), 200f));

            DisplayName.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_DisplayName", "Display Name", true), DisplayName.ScrapableEnglish, new ToolTip(_locFile.Get("Input_DisplayName_Tip", "The name as seen in game.", true), 200f));

            ShortName.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_Short", "Short Name", true), ShortName.ScrapableEnglish, new ToolTip(_locFile.Get("Input_Short_Tip", "Label to use on the hotbar button.", true), 200f));

            // Each drop-down gets a predicate that marks the current choice and a setter that
            // stores the new one.
            DDM_CharItemPrefabSource.List(t => PrefabSource == t, t => PrefabSource = t);

            prefabID = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_PrefabId", "Prefab ID", true), prefabID, new ToolTip(_locFile.Get("Input_PrefabId_Tip", "The name of the .prefab (FTD Prefab XML) file, without path or extension.  Pistol would turn into path\\to\\Pistol.prefab. Case-sensitive, but optional (you'll get a blank GameObject if this is blank).", true), 200f));

            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_CharacterSheetOptions", "Character Sheet Options", true), new ToolTip(_locFile.Get("Header_CharacterSheetOptions_Tip", "How and where this skill or item is displayed", true), 200f));

            DDM_CharSheetTab.List(t => Tab == t, t => Tab = t);
            DDM_CharItemUsage.List(t => usage == t, t => usage = t);

            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Flags", "Flags", true), new ToolTip(_locFile.Get("Header_Flags_Tip", "Some boolean settings", true), 200f));

            DesignerOnly = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Designer", "Designer Only", true), DesignerOnly, new ToolTip(_locFile.Get("Toggle_Designer_Tip", "Whether this weapon or skill is only available in the vehicle designer", true), 200f));

            TwoHanded = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Handed", "Two Handed", true), TwoHanded, new ToolTip(_locFile.Get("Toggle_Handed_Tip", "Is right click still melee attack? Or are you two handed in which case you need right click for yourself. Should be the same as the AreYouTooHanded function in the code class.", true), 200f));

            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_CodeOptions", "Code Options", true), new ToolTip(_locFile.Get("Header_CodeOptions_Tip", "Put in a class name. Class should extend CharacterItem class.", true), 200f));

            Code.GuiEditor();

            // The clear action empties the reference. A new icon reference reaches GetThumbnail
            // only if the thumbnail has not yet been checked on this instance.
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_IconReference", "Icon Reference", true), IconReference.Reference, true, t => IconReference.Reference = t, new ToolTip(_locFile.Get("Display_IconReference_Tip", "Paste in the icon reference ID.", true), 200f), () => IconReference.ClearReference());
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_BundleReference", "Asset bundle reference", true), AssetBundleReference.Reference, true, t => AssetBundleReference.Reference = t, new ToolTip(_locFile.Get("Display_BundleReference_Tip", "Paste in the asset bundle reference if loading from an asset bundle.", true), 200f), () => AssetBundleReference.ClearReference());
        }

        public override void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
        {
            base.PostLoadInitiate(linker);
            // Hands both references to the linker after loading; GetThumbnail and LoadPrefab read
            // them later through IsValidReference and Find.
            linker.AddReferenceToComponent(IconReference);
            linker.AddReferenceToComponent(AssetBundleReference);
        }

        /// <summary>
        /// Expects T to be CharacterItemDefinition or a subclass, because dest is used without a
        /// null check; after the base copy, the icon reference is set on the copy explicitly.
        /// </summary>
        public override T DeepCopy<T>()
        {
            T t = base.DeepCopy<T>();
            CharacterItemDefinition dest = t as CharacterItemDefinition;
            dest.IconReference.Reference = IconReference.Reference;
            return t;
        }
    }
}
