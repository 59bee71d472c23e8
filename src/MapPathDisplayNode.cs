/*
 * Point for drawing a map path. Constructors taking a position set draw to true; the parameterless
 * one keeps zero position, width 1, no team and draw false.
 */
using SeltaVel.Core.Id;
using UnityEngine;

public class MapPathDisplayNode
{
	public MapPathDisplayNode(Vector3 mapGlobalPosition)
	{
		this.mapGlobalPosition = mapGlobalPosition;
		draw = true;
	}

	public MapPathDisplayNode()
	{
		draw = false;
	}

	public MapPathDisplayNode(Vector3 mapGlobalPosition, int width, ObjectId team)
	{
		this.mapGlobalPosition = mapGlobalPosition;
		this.width = width;
		this.team = team;
		draw = true;
	}

	public Vector3 mapGlobalPosition = Vector3.zero;

	public int width = 1;

	public bool draw = false;

	public ObjectId team = ObjectId.NoLinkage;
}
