/*
 * Links dishes to an antenna block and, after each feeler pass, shifts and tilts every dish's mesh
 * according to its distance from the antenna.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.BasicResources.Resources
{
  public class AntennaNode : GovernedNode<Antenna>
  {
    public System.Collections.Generic.List<Dish> dishes = new System.Collections.Generic.List<Dish>();

    public AntennaNode(AllConstruct C, Antenna B)
      : base(C, 2000, B)
    {
    }

    public AntennaNode Node { get; set; }

    /// <summary>
    /// Empties the list before feelers go out, so the pass afterwards only works on dishes added
    /// since.
    /// </summary>
    public override void PriorToSendingOutFeelers() => this.dishes.Clear();

    protected override void OnNodeDestroy()
    {
    }

    public override void AfterSendingOutFeelers()
    {
      var up = Vector3.up;
      foreach (Dish dish in this.dishes)
      {
        Vector3i vector3i = dish.LocalPosition - this.GoverningBlock.LocalPosition;
        float magnitude = vector3i.sqrMagnitude;
        magnitude = Mathf.Sqrt(magnitude);
        Vector3 from = Vector3.forward * 4f;
        var lhs = from - Quaternion.Inverse(this.GoverningBlock.LocalRotation) * (Vector3) vector3i;
        // The z offset is (clamp(distance, 0, 10) - 5) * 0.1, so it runs from -0.5 to 0.5; a dish
        // 3 away gets -0.2. The rotation turns 4 degrees per unit of distance toward a point 4
        // ahead of the antenna, and Slerp caps it at a full turn beyond about 14.3.
        dish.ChunkStuff.SetMeshLocalOffsetAndAdditionalLocalRotation(new Vector3(0.0f, 0.0f, (Mathf.Clamp(magnitude, 0.0f, 10f) - 5f) * 0.1f), Quaternion.Slerp(Quaternion.identity, Quaternion.LookRotation(lhs, up), 0.017453292f * magnitude * 4f), true);
      }
    }
  }

  public class AntennaFeeler : GenericFeeler<AntennaNode>
  {
    public AntennaFeeler(AntennaNode node) : base(node)
    {
    }
  }
}
