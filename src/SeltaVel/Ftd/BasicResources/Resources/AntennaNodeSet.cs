/*
 * Gives the generic governed-set machinery antenna-specific node and feeler factories and the
 * connection-info type that dish components share. In the constructor it hooks its refresh
 * function to a change listener with a fixed id and a value of 1.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.UniverseRepresentation.Positioning;

namespace SeltaVel.Ftd.BasicResources.Resources
{

public class AntennaConnectedTypeInfo : ConnectedTypeInfo
{
}

  public abstract class DishComponent : BlockComponent<AntennaNode,AntennaFeeler, AntennaConnectedTypeInfo>
  {
  }

  public class AntennaNodeSet : GovernedSetManager<AntennaNode, AntennaFeeler, AntennaConnectedTypeInfo, Antenna>
  {
    public AntennaNodeSet(MainConstruct C)
      : base(C)
    {
      this.HookUpRefreshFunctionToAChangeListener(new Guid("e8b86d70-cd77-4821-a9c4-c6db6eb07280"), 1f);
    }

    public override AntennaNode MakeNode(AllConstruct C, Antenna B) => new AntennaNode(C, B);

    public override AntennaFeeler MakeFeeler(AntennaNode node) => new AntennaFeeler(node);
  }
}
