using UnityEngine;
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Modding.Containers;
using System;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.Build
{
    /// <summary>
    /// A class for specifying which components have SubConstructable components.
    /// </summary>
    public static class SubObjectz
    {
        /// <summary>
        /// The file is fetched once, when the class is first used, and is used by ToString.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_SubObject");
        /// <summary>
        /// A struct for pairing the relation between SubConstructables and their Blocks.
        /// </summary>
        public struct SubObjectType : IEquatable<SubObjectType>
        {
            /// <summary>
            /// the ItemDefinition.RunTimeId of a SubConstructable Component.
            /// </summary>
            public int SubConstructablePartRunTimeId;

            /// <summary>
            /// The ItemDefinition.RunTimeId of a Block component.
            /// </summary>
            public int BlockPartRunTimeId;

            /// <summary>
            /// For initializing the struct.
            /// </summary>
            /// <param name="InitSubConstructablePartRunTimeId">SubConstructable Component</param>
            /// <param name="InitBlockPartRunTimeId">Block Component</param>
            public SubObjectType(int InitSubConstructablePartRunTimeId, int InitBlockPartRunTimeId)
            {
                SubConstructablePartRunTimeId = InitSubConstructablePartRunTimeId;
                BlockPartRunTimeId = InitBlockPartRunTimeId;
            }

            public override bool Equals(object OtherObject)
            {
                // An object that is not a boxed SubObjectType, null included, is never equal.
                return (OtherObject is SubObjectType) && (this == (SubObjectType) OtherObject);
            }

            /// <summary>
            /// Just returns the BlockPartRunTimeId.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Equality looks only at BlockPartRunTimeId, so the hash must come from that field
                // alone. Two entries with the same block id and different sub-constructable ids
                // count as duplicates.
                return BlockPartRunTimeId;
            }

            public override string ToString()
            {
                return _locFile.Format("Return_String", "Block: {0} | SubConstructable: {1}", BlockPartRunTimeId.ToString(), SubConstructablePartRunTimeId.ToString());
            }

            public static bool operator ==(SubObjectType x, SubObjectType y)
            {
                // This calls Equals(SubObjectType), not this operator, so there is no recursion.
                return x.Equals(y);
            }

            public static bool operator !=(SubObjectType x, SubObjectType y)
            {
                return !(x == y);
            }

            public bool Equals(SubObjectType OtherObject)
            {
                // SubConstructablePartRunTimeId is ignored here, so a HashSet keeps only the first
                // pairing added for each block id and later Add calls for that block return false.
                return (this.BlockPartRunTimeId == OtherObject.BlockPartRunTimeId);
            }
        }

        /// <summary>Holds the information for which Components are SeperatableObjects.</summary>
        public static readonly HashSet<SubObjectType> AllSubObjectsTypes;

        /// <summary>
        /// This runs once, on first access to the class. The set reflects whatever the component
        /// container holds at that moment, and components added later are never picked up.
        /// </summary>
        static SubObjectz()
        {
            AllSubObjectsTypes = new HashSet<SubObjectType>();

            // This catches and adds each SubConstructable and its associated block.
            ModificationComponentContainerItem AllComponentsContainer = AssetHolder.i.Get<ModificationComponentContainerItem>();
            foreach (ItemDefinition AComponent in AllComponentsContainer.Components)
            {
                switch (AComponent.Code.ClassName)
                {
                    // Special case for SpinBlock Constructable.
                    case "PrecisionSpinBlockSubConstructable":
                        ItemDefinition BlockComponent;
                        bool FoundSpinBlockBlock;

                        // Every precision spin sub-constructable pairs with the one component
                        // named "Spin Block". Several sub-constructables can map to it, but only
                        // the first is kept because equality is by block id.
                        BlockComponent = AllComponentsContainer.Find("Spin Block", out FoundSpinBlockBlock);

                        if (FoundSpinBlockBlock)
                        {
                            AllSubObjectsTypes.Add(new SubObjectType(AComponent.ComponentId.RuntimeId, BlockComponent.ComponentId.RuntimeId));
                        }
                        
                        break;

                    // Special case for Turret Constructable
                    case "Turret360PrecisionSubConstructable":

                        // The block name is built from the turret's own name, e.g. "Large Turret"
                        // becomes "Turret Block Large", matching the stored component names. If no
                        // component has that name, the lookup fails and that turret gets no entry.
                        string DisplayedTurretConstructableName = AComponent.ComponentId.Name.Replace(" Turret", "");
                        DisplayedTurretConstructableName = string.Format("Turret Block {0}", DisplayedTurretConstructableName);

                        ItemDefinition TurretComponent;
                        bool FoundTurretBlock;

                        TurretComponent = AllComponentsContainer.Find(DisplayedTurretConstructableName, out FoundTurretBlock);
 
                        if (FoundTurretBlock)
                        {
                            AllSubObjectsTypes.Add(new SubObjectType(AComponent.ComponentId.RuntimeId, TurretComponent.ComponentId.RuntimeId));
                        }

                        break;

                    // Special case for Telescopic Block.
                    case "TelescopicPistonSubConstructable":
                        
                        ItemDefinition TelescopicBlockPart;
                        bool FoundTelescopicBlock;

                        // The block name comes from the sub-constructable name, e.g. "Piston
                        // Constructable" becomes "Piston Block". If no component has that name,
                        // nothing is added.
                        TelescopicBlockPart = AllComponentsContainer.Find(AComponent.ComponentId.Name.Replace("Constructable", "Block"), out FoundTelescopicBlock);

                        if (FoundTelescopicBlock)
                        {
                            AllSubObjectsTypes.Add(new SubObjectType(AComponent.ComponentId.RuntimeId, TelescopicBlockPart.ComponentId.RuntimeId));
                        }
                        
                        break;

                    default:

                        // If it's not a subconstructable, then do nothing.
                        break;
                }
            }        
        }
    }
}
