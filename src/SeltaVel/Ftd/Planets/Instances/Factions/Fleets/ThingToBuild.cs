/*
 * Records one thing a faction can build as a type tag plus a FactionObjectId that points at either
 * a corporation or a design. The reference is resolved on every call to GetName and GetToolTip
 * through the static WorldSpecification lookups, so the text shown follows the current world
 * specification rather than anything stored here. When a lookup finds nothing, both methods fall
 * back to localised broken-linkage text from the shared _locFile, and any type other than
 * Corporation or Design gets a generic no-linkage text.
 */
using System;
using Newtonsoft.Json;
using SeltaVel.Ftd.Planets.Factions.Corporations;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	[Serializable]
  public class ThingToBuild
  {
    public static ILocFile _locFile = Loc.GetFile( "Factions_Fleets_ThingToBuild" );
    public ThingToBuildType ThingType { get; set; }

    public FactionObjectId Thing { get; set; }

    /// <summary>
    /// A new entry starts as a Design pointing at FactionObjectId.NoLinkage, so it needs a real
    /// Thing assigned before either lookup can resolve to anything.
    /// </summary>
    public ThingToBuild()
    {
      this.Thing = FactionObjectId.NoLinkage;
      this.ThingType = ThingToBuildType.Design;
    }

    /// <summary>
    /// Copies both properties into a new instance, which is enough because the entry holds no
    /// collections.
    /// </summary>
    public ThingToBuild DeepCopy() => new ThingToBuild()
    {
      Thing = this.Thing,
      ThingType = this.ThingType
    };

    /// <summary>
    /// Branches on ThingType first, so a design id stored under the Corporation type is looked up
    /// as a corporation. A null corporation or design gives the broken-linkage string, while a
    /// found corporation returns its Name and a found design its Name property.
    /// </summary>
    public string GetName()
    {
      if (this.ThingType == ThingToBuildType.Corporation)
      {
        WorldSpecificationFactionCorporation specificationFactionCorporation = WorldSpecificationFactionCorporations.GetCorporationOfFaction( this.Thing );
        return specificationFactionCorporation == null ? ThingToBuild._locFile.Get( "Return_CorpBrokenLinkage", "Corporation with broken linkage", true ) : specificationFactionCorporation.Name.ToString();
      }
      if (this.ThingType == ThingToBuildType.Design)
      {
        WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction( this.Thing );
        return designOfFaction == null ? ThingToBuild._locFile.Get( "Return_DesignBrokenLinkage", "Design with broken linkage", true ) : designOfFaction.Name;
      }
      else
      {
        return ThingToBuild._locFile.Get( "Return_NoLinkage", "No linkage or incorrect type...", true );
      }
    }

    /// <summary>
    /// Follows the same branching and null fallbacks as GetName but builds a ToolTip from the
    /// Description, passing the same 200f value in every branch.
    /// </summary>
    public ToolTip GetToolTip()
    {
      if (this.ThingType == ThingToBuildType.Corporation)
      {
        WorldSpecificationFactionCorporation specificationFactionCorporation = WorldSpecificationFactionCorporations.GetCorporationOfFaction( this.Thing );
        return specificationFactionCorporation == null ? new ToolTip(  _locFile.Get( "Tip_CorpBrokenLinkage", "Corporation with broken linkage", true ), 200f ) : new ToolTip(  specificationFactionCorporation.Description.ToString(), 200f );
      }
      if (this.ThingType == ThingToBuildType.Design)
      {
        WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction( this.Thing );
        return designOfFaction == null ? new ToolTip(  _locFile.Get( "Tip_DesignBrokenLinkage", "Design with broken linkage", true ), 200f ) : new ToolTip(  designOfFaction.Description.ToString(), 200f );
      }
      else return new ToolTip(  _locFile.Get( "Tip_NoLinkage", "No linkage or incorrect type...", true ), 200f );
    }
  }
}
