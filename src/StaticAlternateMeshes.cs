/*
 * Keeps one shared, static MeshLoader per named mesh resource, so other code reads a ready handle
 * from here rather than building its own. Each field is set by a static initializer from a single
 * resource name, and all of them run before this class is first used. The fields are public and
 * not readonly, so assigning a new loader to one replaces it for every reader. Most names are
 * single camel-case words. The connector entries carry an "alternate meshes/" prefix, and the keel
 * entry is spaced.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

public static class StaticAlternateMeshes
{
	public static MeshLoader meshWoodSimple = new MeshLoader("woodSimple");

	public static MeshLoader meshWoodCylinder = new MeshLoader("woodCylinder");

	public static MeshLoader meshWoodCylinderTopped = new MeshLoader("woodCylinderTopped");

	public static MeshLoader meshWoodCylinderToppedFlat = new MeshLoader("woodCylinderToppedFlat");

	public static MeshLoader meshWoodBoomConnector = new MeshLoader("woodBoomConnector");

	public static MeshLoader meshWoodCylinderBase = new MeshLoader("woodCylinderBase");

	public static MeshLoader meshWoodWindowTop = new MeshLoader("woodWindowTop");

	public static MeshLoader meshWoodDoubleWindow = new MeshLoader("woodDoubleWindow");

	public static MeshLoader meshWoodWindowLeft = new MeshLoader("woodWindowLeft");

	public static MeshLoader meshWoodWindowRight = new MeshLoader("woodWindowRight");

	public static MeshLoader meshWoodInsideStep = new MeshLoader("woodInsideStep");

	public static MeshLoader meshWoodOutsideSlope = new MeshLoader("woodOutsideSlope");

	public static MeshLoader meshWoodRim = new MeshLoader("woodRim");

	public static MeshLoader meshWoodFACorner = new MeshLoader("woodFACorner");

	public static MeshLoader meshWoodFAMiddle = new MeshLoader("woodFAMiddle");

	public static MeshLoader meshWoodPSMiddle = new MeshLoader("woodPSMiddle");

	public static MeshLoader meshWoodBlock = new MeshLoader("woodBlock");

	public static MeshLoader meshWoodPlug = new MeshLoader("woodPlug");

	public static MeshLoader meshWoodEndStop = new MeshLoader("woodEndStop");

	/// <summary>
	/// The resource name here is written with a space, unlike the camel-case names around it, so it
	/// must be kept exactly as written to match the resource.
	/// </summary>
	public static MeshLoader meshWoodKeel = new MeshLoader("wood keel");

	public static MeshLoader meshWingSimple = new MeshLoader("wingSimple");

	public static MeshLoader meshWingFrontCorner = new MeshLoader("wingFrontCorner");

	public static MeshLoader meshWingBackCorner = new MeshLoader("wingBackCorner");

	public static MeshLoader meshWingFrontEdge = new MeshLoader("wingFrontEdge");

	public static MeshLoader meshWingBackEdge = new MeshLoader("wingBackEdge");

	/// <summary>
	/// The six connector loaders share one naming pattern that differs only in the trailing digit.
	/// A seventh would follow the same pattern with its own field.
	/// </summary>
	public static MeshLoader ccConnector1 = new MeshLoader("alternate meshes/cc connector 1");

	public static MeshLoader ccConnector2 = new MeshLoader("alternate meshes/cc connector 2");

	public static MeshLoader ccConnector3 = new MeshLoader("alternate meshes/cc connector 3");

	public static MeshLoader ccConnector4 = new MeshLoader("alternate meshes/cc connector 4");

	public static MeshLoader ccConnector5 = new MeshLoader("alternate meshes/cc connector 5");

	public static MeshLoader ccConnector6 = new MeshLoader("alternate meshes/cc connector 6");
}
