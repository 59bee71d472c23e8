/*
 * Keeps a launchpad's missile blueprint in step with the gantries attached to it. ProcessFeeler
 * takes the latest gantry list and rebuilds the blueprint's flat component list from those
 * gantries in order. It rebuilds the missile mesh only when the gantry list itself changed. A
 * blueprint index maps back to one gantry and a slot within it, so changing a component writes its
 * type into that gantry's parameters and re-reads the component from the gantry. Default loadouts,
 * position rules and copying a saved blueprint all go through that same SetComponent path.
 */
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Blueprints;
using System.Collections.Generic;
using SeltaVel.Core;

public class MissileBlueprintBuilder
{
    /// <summary>
    /// Gantries in missile order. The list is replaced wholesale on each ProcessFeeler, and its
    /// order decides how blueprint indices map to gantry slots.
    /// </summary>
    private List<IGantry> _gantries;
    private readonly LaunchpadAbstract _launchPad;

	private List<MissileComponent> Components
	{
		get { return _launchPad.MissileBlueprint.Components; }
	}

	public int GantryCount
	{
		get { return _gantries.Count; }
	}

	public int ComponentCount
	{
		get { return Components.Count; }
	}

	public MissileBlueprint Blueprint
	{
		get { return _launchPad.MissileBlueprint; }
	}

	/// <summary>
	/// GatherComponents can only turn this false, which happens once any gathered gantry reports
	/// loaded components. ApplyBlueprint also clears it, and while it is false
	/// AllocateDefaultIfNeccessary does nothing.
	/// </summary>
	public bool needsDefaultMissile = true;

    public MissileBlueprintBuilder(LaunchpadAbstract launchPad)
    {
        _gantries = new List<IGantry>();
        _launchPad = launchPad;
    }

	/// <summary>
	/// Scans the whole list and keeps overwriting the result, so gantry ends up as the alive gantry
	/// furthest along the list. Returns false when the list is empty or no gantry is alive.
	/// </summary>
	public bool NoseGantry(out IGantry gantry)
	{
		if (_gantries.Count > 0)
		{
			gantry = null;

			for (int i = 0; i < _gantries.Count; i++)
			{
				if (_gantries[i].IsAlive)
				{
					gantry = _gantries[i];
				}
			}

			return gantry != null;
		}
		gantry = null;
		return false;
	}

	public void ProcessFeeler(MissileFeeler feeler)
    {
        bool rebuildMeshes = false;

        // Meshes are rebuilt only if the count differs or some position holds a different gantry
        // reference. Components are regathered every time regardless.
        if (GantryCount != feeler.gantries.Count)
        {
            rebuildMeshes = true;
        }
        else
        {
            for (int i = GantryCount, index = 0; index < i; index++)
            {
                if (_gantries[index] != feeler.gantries[index])
                {
                    rebuildMeshes = true;
                    break;
                }
            }
        }

        _gantries = new List<IGantry>(feeler.gantries);
        GatherComponents();

        if (rebuildMeshes)
        {
            _launchPad.BuildMissileMesh();
        }
    }

    public void GatherComponents()
    {
        // Clears and refills the blueprint's own list in place. With gantries holding 3 and 2
        // components, blueprint indices 0 to 2 come from the first gantry and 3 to 4 from the
        // second.
        Components.Clear();

        foreach (IGantry gantry in _gantries)
        {
            for (int i = 0; i < gantry.Components.Count; i++)
            {
                Components.Add(gantry.Components[i]);
            }

			needsDefaultMissile = !gantry.Components.WasLoaded && needsDefaultMissile;
        }
    }

    public void SetComponent(int index, enumMissileComponentType type)
    {
        // Sets the type on the owning gantry, stores that gantry's current component back into the
        // blueprint slot, then rebuilds the mesh on every call.
        MissileComponent component = SetGantryComponent(index, (int)type);
        Components[index] = component;
        _launchPad.BuildMissileMesh();
    }

    protected MissileComponent SetGantryComponent(int index, int componentType)
    {
        int componentIndexInGantry;
        IGantry gantry = GetGantryForMissileIndex(index, out componentIndexInGantry);

        if (gantry == null)
            return null;

        gantry.Components.GetParameters(componentIndexInGantry).ModuleType.Us = componentType;

        return gantry.Components[componentIndexInGantry];
    }

    /// <summary>
    /// Walks the gantries, subtracting each one's count. With counts 3 and 2, index 4 skips the
    /// first gantry (compIndex becomes 3) and returns the second with slot 1. An index past the
    /// total returns null.
    /// </summary>
    protected IGantry GetGantryForMissileIndex(int index, out int componentIndexInGantry)
    {
        componentIndexInGantry = 0;
        int compIndex = 0;

        foreach (IGantry gantry in _gantries)
        {
            componentIndexInGantry = index - compIndex;

            if (componentIndexInGantry >= gantry.Components.Count)
            {
                compIndex += gantry.Components.Count;
                continue;
            }

            return gantry;
        }

        return null;
    }

    public void AllocateDefaultIfNeccessary()
    {
		// Only non-client sides assign a default, and only while one is needed and components
		// exist. DefaultMissile gives one type per slot for the current count. Each SetComponent
		// also rebuilds the mesh.
		if(Net.NetworkType == NetworkType.Client || !needsDefaultMissile || Components.Count == 0) return;

		enumMissileComponentType[] defaultMissile = DefaultMissile.GetDefaultForSize(Components.Count);

        for (int i = 0; i < Components.Count; i++)
            SetComponent(i, defaultMissile[i]);

        _launchPad.BuildMissileMesh();
    }

	public void RemoveComponentsFromInvalidPositions()
	{
		enumMissileComponentType noComponent = enumMissileComponentType.NotConfigured;
		// Index 0 is the back of the missile, so thrustInBack means the rearmost slot already
		// holds a thruster.
		bool thrustInBack = Components.Count != 0 && Components[0].Category == enumMissileComponentCategory.Thruster;

		for (int i = 0; i < Components.Count; i++)
		{
			if (i != 0)
			{
				if (Components[i].Category == enumMissileComponentCategory.Thruster)
				{
					if (thrustInBack)
					{
						// A later thruster is merged into the rear one: its thrust is added to
						// slot 0's parameter 1 and its own slot is cleared.
						Components[0].parameters[1].Value += ((MissilePropulsion)Components[i]).Thrust;
						SetComponent(i, noComponent);
					}
					else
					{
						// With no rear thruster yet, this thruster swaps with slot 0. Slot i gets
						// slot 0's old type, and slot 0 becomes a long reaction motor if this one
						// was long, otherwise a short motor with tracking. Slot 0 then takes this
						// thrust, which is read before slot i is changed.
						float thrust = ((MissilePropulsion)Components[i]).Thrust;
						enumMissileComponentType component = (Components[i].componentType == enumMissileComponentType.LongReactionMotor) ? enumMissileComponentType.LongReactionMotor : enumMissileComponentType.ShortReactionMotorAndTracking;
						SetComponent(i, Components[0].componentType);
						SetComponent(0, component);
						Components[0].parameters[1].Value = thrust;
						thrustInBack = true;
					}
				}
			}

			// The last slot is the front, so any nose in another slot is cleared.
			if (i != Components.Count - 1 && Components[i].Category == enumMissileComponentCategory.Nose)
			{
				SetComponent(i, noComponent);
			}
		}
	}

    /// <summary>
    /// Copies the name, four launchpad parameters and, for each slot, the type, parameter values
    /// and smoke colour. The loop runs over this builder's component count and reads the source at
    /// the same index, so the source needs at least that many components and parameters.
    /// </summary>
    public void ApplyBlueprint(MissileBlueprint blueprint)
    {
		_launchPad.MissileBlueprint.Name = blueprint.Name;
        _launchPad.parameters[0].Value = blueprint.WarheadArmTime;
		_launchPad.parameters[4].Value = blueprint.LoadType.Id;
		_launchPad.parameters[1].Value = blueprint.GuidanceDelay;
		_launchPad.parameters[5].Value = blueprint.PreLockThrust*100;

		// Set false so a later default allocation leaves the copied design alone.
		needsDefaultMissile = false;

        for (int i = 0; i < Components.Count; i++)
        {
            // The type is set first, so the parameters written next belong to the component for
            // the new type.
            SetComponent(i, blueprint.Components[i].componentType);
            for (int j = 0; j < Components[i].parameters.Count; j++)
            {
                Components[i].parameters[j].Value = blueprint.Components[i].parameters[j].Value;
            }

            Components[i].parameters.SmokeColor.Us = blueprint.Components[i].parameters.SmokeColor.Us;
        }
    }

    public void ComponentSliderChanged(int componentIndex)
    {
        int componentIndexInGantry;
        IGantry gantry = GetGantryForMissileIndex(componentIndex, out componentIndexInGantry);
    }
}
