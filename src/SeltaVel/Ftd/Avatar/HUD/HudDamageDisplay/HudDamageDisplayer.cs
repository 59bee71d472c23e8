/*
 * Draws the local team's recent damage totals as a row of icon labels, one for each damage kind
 * with a total above zero. One lazily created instance owns a HudDamageInfoStores. When the awake
 * event fires, it gives that object a store for each faction, and on scene change it zeroes all
 * totals. Each layout pass draws first and then, where Net.NotClient holds, clears totals older
 * than five seconds.
 */
using System.Linq;

using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;

using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay
{
    public class HudDamageDisplayer
    {
        private static HudDamageDisplayer _instance;

        private SO_HudDamage _s;

        public static HudDamageDisplayer Instance => _instance ?? (_instance = new HudDamageDisplayer());

        public HudDamageInfoStores Store { get; }

        private HudDamageDisplayer()
        {
            // The HUD damage asset is not loaded during unit tests. Store setup and reset are tied
            // to the registered game events, not to construction.
            if (!Constants.Get.IsUnitTesting) _s = FromTheDepths.Game.LazyLoader.HudDamage.Get();
            Store = new HudDamageInfoStores();
            GameEvents.SceneChange.RegWithEvent(OnSceneChange, false);
            GameEvents.AwakeEvent.RegWithEvent(OnAwake, false);
        }

        private void OnAwake()
        {
            Store.Allocate(InstanceSpecification.i.Factions.Factions.Select(t => t.Id).ToList());
        }

        private void OnSceneChange()
        {
            Store.Clear();
        }

        public void DrawDamageInfoLayout()
        {
            DrawTotalDamage();
            // Expiry runs after drawing, so a total that lapses in this pass is still shown once.
            // Where Net.NotClient is false, totals are never aged out here.
            if (Net.NotClient) Store.RemoveAnExpiredEntry();
        }

        private void DrawTotalDamage()
        {
            if (Store.GetStore(GAME_STATE.MyTeam, out var store))
            {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();

                // The totals are ints, so the 0.1 check passes for any value of 1 or more and
                // hides totals that are zero or negative.
                if (store.KineticDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.KineticDamage), _s.STYLE, _s.AP);
                if (store.ExplosiveDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.ExplosiveDamage), _s.STYLE, _s.EXP);
                if (store.LaserDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.LaserDamage), _s.STYLE, _s.LASER);
                if (store.EmpDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.EmpDamage), _s.STYLE, _s.EMP);
                if (store.CrashDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.CrashDamage), _s.STYLE, _s.CRASH);
                if (store.ParticleDamage > 0.1) Draw(Rounding.LargeNumberToString_3DP(store.ParticleDamage), _s.STYLE, _s.PARTICLE);

                GUILayout.EndHorizontal();
            }
        }

        private void Draw(string damageString, GUIStyle style, Texture2D tex)
        {
            // This sets fixedHeight on the style that was passed in, so every label drawn with
            // that style takes the HUD key size.
            style.fixedHeight = ConsoleStyles.Instance.HudKeyDimension;
            var content = new GUIContent(damageString, tex);
            GUILayout.Label(content, style);
        }
    }
}
