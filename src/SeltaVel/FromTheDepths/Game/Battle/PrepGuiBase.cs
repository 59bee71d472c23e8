/*
 * No-op prep GUI hooks that keep the orchestrator for subclasses that override them.
 */
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class PrepGuiBase : IPrepGui
    {
        protected readonly BattleOrchestrator B;

        public PrepGuiBase(BattleOrchestrator battleOrchestrator)
        {
            B = battleOrchestrator;
        }

        public virtual void ConstantUpdate()
        {}

        public virtual void GUIEntry(bool onMap)
        {}

        public virtual void OnOtherFactionBeginsFight(Vector3 gp)
        {}
    }
}
