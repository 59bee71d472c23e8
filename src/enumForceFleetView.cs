/// <summary>
/// Default is force view.
/// </summary>
public enum enumForceFleetView
{
	force,//this means list fleets by forces
	fleet//this means list constructables
}
