/*
 * Empty type; BlueprintCreateUi takes it as its focus object.
 */
namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create;

public class BlueprintCreateAndManage
{
}
