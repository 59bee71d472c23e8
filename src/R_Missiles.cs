/*
 * Binds missile assets to resource paths and builds a registry of every missile component class.
 * The static constructor runs once before any member is used. It scans plugin types, instantiates
 * each concrete MissileComponent as a prototype and reads that prototype's static ComponentType
 * id. It records the class by id and the prototype in a per-category list ordered by Name. It then
 * aliases obsolete numeric ids to current classes. GetNewMissileComponent builds fresh components
 * from the id table, while GetComponentsForCategory hands out the stored prototypes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Core.Particles;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Modding;
using SeltaVel.Core.Logger;
using System.Reflection;
using SeltaVel.FromTheDepths.Game;
using System.Reflection.Emit;

/// <summary>
/// The R_missiles stores references to the unity objects required by the missile systems in  the game
/// and handles their initialisation.
/// </summary>
 
public class R_Missiles
{
    public static readonly ComponentLoader<Missile> missile = new ComponentLoader<Missile>("R_Missiles/custom missile");
    public static readonly ComponentLoader<ParticleSystem> missilePropellerParticles = new ComponentLoader<ParticleSystem>("R_Missiles/missile propeller particles");
    public static readonly ComponentLoader<StickyFlare> stickyFlare = new ComponentLoader<StickyFlare>("R_Missiles/sticky flare");
    public static readonly GameObjectLoader missileThrusterParticles = new GameObjectLoader("R_Missiles/missile thruster particles");
    public static readonly GameObjectLoader missileTurningThrusterParticles = new GameObjectLoader("R_Missiles/missile turning thruster particles");
    public static readonly GameObjectLoader missileSonarBuoy = new GameObjectLoader("R_Missiles/missile sonar buoy");
    public static readonly GameObjectLoader missileRadarBuoy = new GameObjectLoader("R_Missiles/missile radar buoy");
    public static readonly ComponentLoader<AdvancedJetEffects> MissileEffect_D = new ComponentLoader<AdvancedJetEffects>("R_Missiles/Missile_Flame_D");
    public static readonly ComponentLoader<AdvancedJetEffects> AdvancedMissileThruster = new ComponentLoader<AdvancedJetEffects>("R_Missiles/AdvancedMissileThruster");
    public static readonly MeshLoader MissileDummyConeMesh = new MeshLoader("R_Missiles/missile dummy cone");
    /// <summary>
    /// Unlike the other loaders, this one takes a delegate that calls Resources.Load directly for
    /// the PhysicMaterial.
    /// </summary>
    public static readonly Loader<PhysicMaterial> missilePhysicsMaterial = new Loader<PhysicMaterial>(() => Resources.Load<PhysicMaterial>("R_Missiles/missiles"));

    /// <summary>
    /// Maps a component id to the concrete class to construct. It is filled once in the static
    /// constructor and read by GetNewMissileComponent.
    /// </summary>
    private static readonly Dictionary<enumMissileComponentType, Type> _componentTypes = new Dictionary<enumMissileComponentType, Type>();
    /// <summary>
    /// Per category, holds one prototype instance per component, keyed and ordered by its Name.
    /// </summary>
    private static readonly Dictionary<enumMissileComponentCategory, SortedList<string, MissileComponent>> _componentCategoryLookup = new Dictionary<enumMissileComponentCategory, SortedList<string, MissileComponent>>();
    /// <summary>
    /// Maps an old numeric id to the current component type that now serves it.
    /// </summary>
    private static Dictionary<int, enumMissileComponentType> obsoleteComponents;

    static R_Missiles()
    {
	    //This allows spare ids to be used
	    //kind of ugly, but it avoids backwards compatibility issues

	    //old: new
	    obsoleteComponents = new Dictionary<int, enumMissileComponentType>()
	    {
		    {53, enumMissileComponentType.artillery_flare},
	    };
	    
	    foreach (Type t in PluginLoader.Instance.Classes.AllTypes.Values)
        {
            if (t.IsSubclassOf(typeof(MissileComponent)) && !t.IsAbstract)
            {
                try
                {
                    // Each candidate needs a public constructor taking (MissileSize,
                    // UIParameterBag). A type without one throws here, and the catch below skips
                    // it.
                    MissileComponent mc = (MissileComponent)Activator.CreateInstance(t, new object[] {MissileSize.M, new UIParameterBag(0)});
                    
                    // ComponentType must be a public static field. If it is absent, GetField
                    // returns null and the resulting exception is caught, skipping the type.
                    enumMissileComponentType missileComponentType = (enumMissileComponentType) mc.GetType().GetField("ComponentType").GetValue(null);
                    if(missileComponentType == enumMissileComponentType.None)
	            		continue;
	                
	                // A duplicate id is logged but not rejected. The later type overwrites the
	                // earlier one in _componentTypes, while both prototypes still go into the
	                // category lists.
	                if (_componentTypes.ContainsKey(missileComponentType))
                        AdvLogger.LogError(string.Format("Duplicate missile component, id: {0}", missileComponentType), LogOptions.LogWriteToCustomLog);
                    _componentTypes[missileComponentType] = t;
                    
                    mc.ComponentTypeInitValue = missileComponentType;
                    
	                if (!_componentCategoryLookup.ContainsKey(mc.Category))
                        _componentCategoryLookup[mc.Category] = new SortedList<string, MissileComponent>();
                    // SortedList.Add throws on a Name already present in the category. The catch
                    // logs it and skips the prototype, but the id was already registered above.
                    _componentCategoryLookup[mc.Category].Add(mc.Name, mc);
                }
                catch (Exception e)
                {
                    AdvLogger.LogException(string.Format("On initialising missile type dictionary we threw and exception for missile module {0}. Continuing with the rest of the modules.", t), e, LogOptions.LogToConsole);
                }
            }
        }
	    
	    //Create component types for each legacy block type and point them to the new type
	    foreach(var kvp in obsoleteComponents)
	    {
		    // The old id is cast into the enum, so 53 resolves to whatever class artillery_flare
		    // registered. If artillery_flare was never registered, this indexer throws inside the
		    // static constructor.
		    _componentTypes[(enumMissileComponentType)kvp.Key] = _componentTypes[kvp.Value];
	    }
    }
	
	private delegate MissileComponent ComponentActivator(object[] args);

    public static IList<MissileComponent> GetComponentsForCategory(enumMissileComponentCategory category)
    {
        // Throws KeyNotFoundException for a category with no registered component. Otherwise it
        // returns a new list of the shared prototype instances in Name order, so every call hands
        // out the same objects.
        return _componentCategoryLookup[category].Values.ToList();
    }

    /// <summary>
    /// Returns a new missile component of the specified type and size, initialised with the ui
    /// parameters given in "parameters".
    /// </summary>
    public static MissileComponent GetNewMissileComponent(enumMissileComponentType componentType, MissileSize size, UIParameterBag parameters)
    {
        // Both None and any unregistered id fall back to Body, each with a warning. This relies on
        // Body itself being registered.
        if (componentType == enumMissileComponentType.None)
        {
            componentType = enumMissileComponentType.Body;
	        AdvLogger.LogWarning("Tried to create enumMissileComponentType.None. Using MissileBody instead.", LogOptions.LogToConsole);
        }
        if (!_componentTypes.ContainsKey(componentType))
        {
            AdvLogger.LogWarning(string.Format("Missing missile component: {0}. Using MissileBody instead.", componentType), LogOptions.LogToConsole);
            componentType = enumMissileComponentType.Body;
        }
	    
	    // The reset happens before construction because the constructor receives this same bag.
	    parameters.ResetReadyForPopulation();
	    
        MissileComponent c = (MissileComponent) Activator.CreateInstance(_componentTypes[componentType], new object[] {size, parameters});
        // The requested id is stored rather than the class's own ComponentType, so a component
        // created for obsolete id 53 keeps 53.
        c.ComponentTypeInitValue = componentType;
	    
        return c;
    }
}
