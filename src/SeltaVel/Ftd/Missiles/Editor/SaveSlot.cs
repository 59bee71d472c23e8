/*
 * Ties one numbered save slot to a missile blueprint builder. The stored blueprint is read when
 * the slot is built, using the size of the builder's current blueprint, and kept in
 * BlueprintInSlot. Load copies that blueprint into the builder only when the component counts
 * match. Save writes the builder's blueprint and then reads it back, so the name, colour and
 * default name reflect what was stored.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Editor {
	public class SaveSlot {
    	public static ILocFile _locFile = Loc.GetFile("Missile_SaveSlot");
    	
    	public readonly int Slot;
    	public readonly MissileBlueprintBuilder BlueprintBuilder;
    	public MissileBlueprint BlueprintInSlot { get; private set; }

		public SaveSlot(int slot, MissileBlueprintBuilder builder) {
			Slot = slot;
			BlueprintBuilder = builder;
			BlueprintInSlot = MissileBlueprintPersistence.Load(slot, BlueprintBuilder.Blueprint.Size);
		}

		///<summary>Copies the blueprint in the slot into the BlueprintBuilder</summary>
		public void Load(){
			// An empty slot or a different component count plays the failure sound instead of
			// applying anything.
			if (BlueprintInSlot != null && BlueprintInSlot.Components.Count == BlueprintBuilder.ComponentCount){
                BlueprintBuilder.ApplyBlueprint(BlueprintInSlot);
			} else {
				GUISoundManager.GetSingleton().PlayFailure();
			}
		}

		///<summary>Saves the current blueprint into the slot</summary>
		public void Save(){
			MissileBlueprintPersistence.Save(Slot, BlueprintBuilder.Blueprint);
			// The cache is refilled from persistence rather than from the builder, so it holds
			// whatever Load returns for this slot.
			BlueprintInSlot = MissileBlueprintPersistence.Load(Slot, BlueprintBuilder.Blueprint.Size);
		}

		public string GetNameOfSlot() {
			if(BlueprintInSlot != null){
				return _locFile.Format("SlotNameCount", "{0} ({1})", BlueprintInSlot.Name, BlueprintInSlot.Components.Count);
			} else {
				return _locFile.Format("SlotEmpty", "Slot {0}. Empty.", Slot);
			}
		}

		///<summary>White if we can load</summary>
		///<summary>Red if wrong template</summary>
		///<summary>Grey if slot is empty</summary>
		public Color GetColorForLoadability(){
			// These branches mirror the condition in Load, so white means Load will apply the
			// blueprint.
			if(BlueprintInSlot != null){
				if (BlueprintBuilder.ComponentCount == BlueprintInSlot.Components.Count) {
					return Color.white;
				} else {
					return Color.red;
				}
			} else {
				return Color.grey;
			}
		}

		public string GetDefaultNameToSaveTo(){
		    // Only the placeholder name "Unnamed" defers to the slot. For example, an "Unnamed"
		    // builder over a slot holding "Alpha" returns "Alpha".
		    if (BlueprintBuilder.Blueprint.Name == "Unnamed") {
		        if (BlueprintInSlot != null) {
		            return BlueprintInSlot.Name;
		        } else {
		            return BlueprintBuilder.Blueprint.Name;
		        }
		    } else {
		        return BlueprintBuilder.Blueprint.Name;
		    }
		}
	}
}
