/*
 * Melee item run by a three-state machine: RightClick starts or chains attacks, Update counts the
 * timers down, and FixedUpdate damages everything within 0.2 of the hand's ball centre while
 * Attacking or Waiting. Attacking lasts the time of the current attack type, then Waiting lasts
 * waitTime; a click during Waiting starts the next type, and when Waiting runs out the state
 * returns to Idle. The animator's Tap integer counts chained hits and goes back to 0 at Idle.
 * StartingWithItem must run first, since it sets the animator, the ball transform and the timings.
 */
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Constants;
using SeltaVel.Common.Colliders;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Unity;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class Wrecker : CharacterItem
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Items_Wrecker");

        private float[] attackTime;
        public float waitTime = .3f; //including animation playtime,

        private float attackTimer = 0f;
        private int attackType = -1;
        private attack attackState;
        private int totalChainedHits = 0;

        private Animator robot;
        private Transform ball;

        public override void StartingWithItem()
        {
            robot = playerInterface.GetRootTransform().GetComponent<Animator>();

            attackType = -1;
            attackState = attack.Idle;
            totalChainedHits = 0;

            attackTime = new float[3];
            attackTime[0] = .1f;
            attackTime[1] = .1f;
            // Attack types 0, 1 and 2 last 0.1, 0.1 and 0.5 seconds in the Attacking state.
            attackTime[2] = .5f; //include animation 'stumble' time

            // Hand bone whose position is the centre of the damage sphere.
            ball = playerInterface.GetRootTransform().Find("Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanSpine4/Base HumanRibcage/Base HumanLCollarbone/Base HumanLUpperarm/Base HumanLForearm/Base HumanLPalm/ball centre");
        }

        public void Update()
        {
            CheckForPlayerAttackInput();
        }

        public override string PrimaryFunctionDescription
        {
            get { return _locFile.Get("String_PrimaryFunction", "Melee attack"); }
        }

        private enum attack
            { Idle, Attacking, Waiting};


        public override void RightClick()
        {
            // Clicks during Attacking are ignored; only Idle starts a chain and Waiting extends
            // it.
            if (attackState == attack.Idle)
            {
                attackType = 0;
                attackState = attack.Attacking;
                attackTimer = attackTime[0]; //attack timings needs to be in sync with animations, so don't tweak these
                totalChainedHits = 1;
                robot.SetInteger("Tap", totalChainedHits);
            }
            else if (attackState == attack.Waiting)
            {
                attackType += 1;
                // After type 2 the chain wraps to type 0 while Tap keeps rising; e.g. the fourth
                // click in a chain uses type 0 with Tap 4.
                if (attackType >= attackTime.Length)
                {
                    attackType = 0;
                    attackState = attack.Attacking;
                    attackTimer = attackTime[0]; //attack timings needs to be in sync with animations, so don't tweak these
                    totalChainedHits += 1;
                    robot.SetInteger("Tap", totalChainedHits);
                }
                else
                {
                    attackState = attack.Attacking;
                    attackTimer = attackTime[attackType]; //attack timings needs to be in sync with animations, so don't tweak these
                    totalChainedHits += 1;
                    robot.SetInteger("Tap", totalChainedHits);
                }
            }
        }

        public void FixedUpdate() //collider calc requires a physics update!
        {
            if (attackState == attack.Attacking || attackState == attack.Waiting)
            {
                Vector3 pt = ball.position;

                // Overlap radius 0.2 around the ball, using the layer mask that leaves out
                // shields, avatars and smoke.
                Collider[] hits = UnityEngine.Physics.OverlapSphere(pt,0.2f, (int)LayerMasks.noShieldNoAvatarNoSmoke);
                if (hits != null && hits.Length > 0)
                {
                    // Damage scales with the physics step at 1200 per second, e.g. 24 per step at
                    // a 0.02 s step, and one description is shared by every collider hit in that
                    // step.
                    MiscSimpleDamageDescription desc = new MiscSimpleDamageDescription(gunner, 1200f * Time.fixedDeltaTime, 4);

                    foreach (Collider C in hits)
                    {
                        BigCollider BC = C.GetComponent<BigCollider>();
                        Vector3i bp = new Vector3i();
                        if (BC)
                        {
                            if (BC.GetElementPointFromPosition(pt, out bp))
                            {
                            }
                        }

                        Damageable Dam = C.GetComponent<Damageable>();
                        if (Dam)
                        {
                            Dam.ApplyDamage(desc);
                        }
                    }
                }
            }
        }

        public void CheckForPlayerAttackInput()
        {
            // Timers use frame time; a single click gives about 0.1 s of Attacking plus 0.3 s of
            // Waiting, so roughly 0.4 s during which FixedUpdate deals damage.
            switch (attackState)
            {
                case attack.Idle:
                    break;
                case attack.Attacking:
                    attackTimer -= Time.deltaTime;
                    if (attackTimer < 0f)
                    {
                        attackTimer = waitTime;
                        attackState = attack.Waiting;
                    }
                    break;
                case attack.Waiting:
                    attackTimer -= Time.deltaTime;
                    if (attackTimer < 0f)
                    {
                        attackType = -1;
                        attackState = attack.Idle;
                        robot.SetInteger("Tap", 0);
                    }
                    break;


            }
        }


    }
}
