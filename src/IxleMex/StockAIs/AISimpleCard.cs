/*
 * Abstract base for stock AI cards, each owning one behaviour package and one manoeuvre package on
 * the node's master, identified by Guids the subclass supplies. On non-client machines,
 * CardFlowDown first registers the card in SimpleAIs and raises routine availability. It then
 * looks up existing packages by Guid and creates any missing ones through the subclass factories.
 * Only when something was created does it run UpdateAdjuster and switch the master to automatic.
 * StateChanged removes both packages by Guid when the block is permanently removed or its
 * construct is destroyed. Clients skip all package work.
 */
using SeltaVel.Ai.Modules;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using System;
using System.Linq;

namespace IxleMex.StockAIs
{
    public abstract class AISimpleCard<TBehaviour, TManoeuvre> : AICard, SeltaVel.Ai.Interfaces.ISimpleAI
        where TBehaviour : SeltaVel.Ai.Modules.Behaviour.BehaviourAbstract
        where TManoeuvre : SeltaVel.Ai.Modules.Manoeuvre.ManoeuvreAbstract
    {
        /// <summary>
        /// Cached per card: null after lookup means no package of the right type carries the Guid,
        /// and CheckBehaviour or CheckManeouvre will then create one.
        /// </summary>
        protected TBehaviour Behaviour;
        protected TManoeuvre Manoeuvre;

        public abstract Guid BehaviourGuid { get; }
        public abstract Guid ManeouvreGuid { get; }

        protected abstract void UpdateAdjuster();
        protected abstract TBehaviour MakeBehaviour();
        protected abstract TManoeuvre MakeManoeuvre();

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            // Clients never remove packages.
            if (SeltaVel.Core.Net.NetworkType == SeltaVel.Core.NetworkType.Client)
                return;
            if (change.IsPermanentlyRemovedOrConstructDestroyed)
            {
                // Null-conditional access means removal is skipped when there is no Node or
                // Master.
                Node?.Master?.RemovePackage(BehaviourGuid);
                Node?.Master?.RemovePackage(ManeouvreGuid);
            }
        }

        public override void CardFlowDown(AiFeeler feeler)
        {
            base.CardFlowDown(feeler);
            if (SeltaVel.Core.Net.NetworkType != SeltaVel.Core.NetworkType.Client)
            {
                Node.Master.SimpleAIs.Add(this);
                // This runs on every non-client flow down, before the packages are checked.
                Node.Master.Pack.RoutineAvailability.Available++;
                // The "as" cast gives null when the Guid belongs to a package of another type, so
                // a new package of the right type gets created.
                Behaviour = Node.Master.Pack.Packages.FirstOrDefault(I => I.OurId.Guid.Equals(BehaviourGuid)) as TBehaviour;
                Manoeuvre = Node.Master.Pack.Packages.FirstOrDefault(I => I.OurId.Guid.Equals(ManeouvreGuid)) as TManoeuvre;
            }
            // Clients stop here, with no creation, adjuster changes or automatic mode.
            if (SeltaVel.Core.Net.NetworkType == SeltaVel.Core.NetworkType.Client)
                return;
            bool update = false;
            update = CheckBehaviour();
            // Compound |= on bools does not short-circuit, so both checks always run; for example,
            // with the behaviour found and the manoeuvre missing, the result is false | true =
            // true.
            update |= CheckManeouvre();
            if (!update)
                return;
            // The adjuster runs only after a creation, so repeated flows do not overwrite
            // adjustments.
            UpdateAdjuster();
            InitBaseAi();
        }

        protected void InitBaseAi()
        {
            Node.Master.SetAutomatic();
        }

        protected bool CheckBehaviour()
        {
            if (Behaviour != null) return false;
            Behaviour = MakeBehaviour();
            // The Guid is stamped before the package is added, so later CardFlowDown lookups and
            // StateChanged removal can match it.
            Behaviour.OurId.Us.Guid = BehaviourGuid;
            Node.Master.AddBehaviour(Behaviour);
            // The new behaviour also becomes the master's selected behaviour.
            Node.Master.Pack.SelectedBehaviourId.Us = Behaviour.UniqueId;
            Behaviour.SomethingChanged(ChangeResponseType.Full);
            return true;
        }
        protected bool CheckManeouvre()
        {
            if (Manoeuvre != null) return false;
            Manoeuvre = MakeManoeuvre();
            Manoeuvre.OurId.Us.Guid = ManeouvreGuid;
            Node.Master.AddManoeuvre(Manoeuvre);
            // As with the behaviour, the new manoeuvre becomes the selected one.
            Node.Master.Pack.SelectedManoeuvreId.Us = Manoeuvre.UniqueId;
            Manoeuvre.SomethingChanged(ChangeResponseType.Full);
            return true;
        }
    }
}
