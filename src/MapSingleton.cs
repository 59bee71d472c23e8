/*
 * Keeps the scene's map object and its water and terrain children reachable through a static
 * reference set in Awake, and shows or hides the whole map, the water or the terrain. Each frame
 * it pins the map to MapConstants.mapCentre, and SetPeripherals resizes the water plane to the
 * share of the heightmap in use.
 */
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;

public class MapSingleton : MonoBehaviour, IMapGameObject
{
    private static MapSingleton instance;

    private GameObject _mapGameObject = null;

    private GameObject _water;

    private GameObject _terrain;

    public static IMapGameObject GetSingleton()
    {
        // Before any instance has run Awake the static field is null, so callers get a new
        // MockMapGameObject instead of null.
        IMapGameObject mapGameObject = MapSingleton.instance;
        return mapGameObject ?? new MockMapGameObject();
    }

    public void Awake()
    {
        MapSingleton.instance = this;
        this._mapGameObject = base.gameObject;
        // Find searches direct children by name; if 'Plane' or 'Terrain' is missing it returns
        // null and reading gameObject throws.
        this._water = this._mapGameObject.transform.Find("Plane").gameObject;
        this._terrain = this._mapGameObject.transform.Find("Terrain").gameObject;
    }

    public void Disable()
    {
        this._mapGameObject.SetActive(false);
    }

    public void Enable()
    {
        this._mapGameObject.SetActive(true);
    }

    public void Update()
    {
        if (base.transform.position != MapConstants.mapCentre)
        {
            base.transform.position = MapConstants.mapCentre;
        }
    }

    public void EnableWater()
    {
        this._water.SetActive(true);
    }

    public void DisableWater()
    {
        this._water.SetActive(false);
    }

    public void ToggleWater()
    {
        if (this._water.activeSelf)
        {
            this.DisableWater();
        }
        else
        {
            this.EnableWater();
        }
    }

    public void SetPeripherals()
    {
        // X and Z scale are the used share of the heightmap resolution times 100; for example 768
        // of 1024 gives 75.
        Vector3 localScale = new Vector3((float)MapConstants.HeightmapResolutionUsedEastWest / (float)MapConstants.HeightMapResolution * 100f, 1f, (float)MapConstants.HeightmapResolutionUsedNorthSouth / (float)MapConstants.HeightMapResolution * 100f);
        this._water.transform.localScale = localScale;
    }

    public void DisableTerrain()
    {
        this._terrain.SetActive(false);
    }

    public void EnableTerrain()
    {
        this._terrain.SetActive(true);
    }
}
