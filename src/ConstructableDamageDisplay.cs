/*
 * Shows a particle on each dead block of a construct that belongs to the player's own team,
 * coloured by repair state. Link-up registers a once-per-second callback with the main construct's
 * scheduler (in game only) and creates a particle system under the construct's transform. Cleanup
 * phase one removes that callback. The callback only acts when a 3-second game-time ticker fires,
 * so particles are refreshed about every three seconds and last that long.
 */
using System.Security;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Help;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

/// <summary>
/// display damage on a construct
/// </summary>
[ConstructModule(typeof(IDamageDisplay), typeof(IDamageDisplayRestricted))]
public class ConstructableDamageDisplay : AllConstructModule, IDamageDisplay
{
    //make not transform system- refs from UI need to know where to look
    public ParticleSystem PS;

    //the constructor
    public ConstructableDamageDisplay(AllConstruct C) : base(C)
    {
    }

    //unhook
    protected override void CleanUp(CleanUpPhase phase)
    {
        // Uses the same IsInGame check as the registration in link-up, so the callback is only
        // removed when it was added.
        if (phase == CleanUpPhase.One && Constants.Get.IsInGame)
        {
            _construct.Main.Scheduler.UnregisterFor1PerSecond(SpawnDamageParticles);
        }
    }

    //ticker
    private ITicker _ticker = new Ticker_GameTime(3f);

    //during the initialise of the construct
    public override void LinkUpExternallyAfterBlocksInitialising()
    {
        base.LinkUpExternallyAfterBlocksInitialising();
        if (Constants.Get.IsInGame)
        {
            _construct.Main.Scheduler.RegisterFor1PerSecond(SpawnDamageParticles);
        }
        // A SecurityException while creating the particle system is swallowed, so link-up still
        // completes and the scheduler callback stays registered.
        try
        {
            SpawnParticleSystem();
        }
        catch (SecurityException)
        {

        }

    }

    //This is created in external of the prefab and then linked up and so it wont be there in external of blocks created so has to be done here
    void SpawnParticleSystem()
    {
        // Without a game object there is no transform to attach to, and PS stays unassigned.
        if (_construct.GameObject != null)
        {
            GameObject gameObject = R_Vehicles.DamageParticleSystem.InstantiateACopy(_construct.GameObject.myTransform);
            PS = gameObject.GetComponent<ParticleSystem>();
            ParticleSystem.MainModule main = PS.main;
            // A 3-second lifetime matches the ticker period, so each batch fades out about when
            // the next one is emitted.
            main.startLifetime = 3f;
        }
    }

    //show a particle on every dead block, coloured by its repair state
    private void SpawnDamageParticles(ITimeStep dt)
    {
        if (_ticker.CheckAndReset())
        {
            if (_construct.GetTeam() != GAME_STATE.MyTeam)
            {
                return;
            }
            // Skips the refresh unless the camera position passes the construct's bounds test with
            // a margin of -100.
            if (!_construct.AllBasicsRestricted.InBoundsGlobalMargin(CameraManager.GetSingleton().TransformToMove.position, -100))
            {
                return;
            }
            int index = 0;
            int deadCount = _construct.AllBasicsRestricted.Dead.Count;
            // Emits only when there are at most 500 dead blocks, or the construct spawned under 60
            // s ago; e.g. 800 dead blocks at 90 s after spawn emits nothing.
            if (deadCount <= 500 || _construct.Main.SpawnTime.Since < 60f)
            {
                PS.Emit(deadCount);
                ParticleSystem.Particle[] array = new ParticleSystem.Particle[deadCount];
                // GetParticles copies at most the array length, so particles is no greater than
                // deadCount.
                int particles = PS.GetParticles(array);
                Color32 unrepairableColor = Color.red;
                Color32 repairableColor = Color.blue;
                Color32 scheduledColor = Color.green;
                index = 0;
                // Bounding by both counts keeps the index inside the particle array and the dead
                // block list.
                while (index < Mathf.Min(particles, _construct.AllBasicsRestricted.Dead.Count))
                {
                    Block block = _construct.AllBasicsRestricted.Dead.Blocks[index];
                    array[index].position = block.LocalPosition;
                    // Priority: scheduled for repair wins (green), then repairable (blue),
                    // otherwise unrepairable (red).
                    if (block.GetScheduledForRepair() != null)
                    {
                        array[index].startColor = scheduledColor;
                    }
                    else
                    {
                        if (block.Repairable)
                        {
                            array[index].startColor = repairableColor;
                        }
                        else
                        {
                            array[index].startColor = unrepairableColor;
                        }
                    }
                    index++;
                }
                // Writes back only as many particles as were read.
                PS.SetParticles(array, particles);
            }
        }
    }
}
