/*
 * Carries a single InstanceHeader property and nothing else.
 */
using SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Planets.Instances
{
  public class InstanceSpecificationHeaderLoader
  {
    public InstanceHeader Header { get; set; }
  }
}
