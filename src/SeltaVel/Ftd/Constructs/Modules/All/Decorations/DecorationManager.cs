/*
 * Keeps a construct's Decoration packages on the PackageManager base and passes multiplayer synch
 * events on to listeners. Each new package is a blank Decoration whatever id is requested, and
 * every decoration reports Guid.Empty as its id.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
    public class DecorationManager : PackageManager<Decoration>
    {
        public Action<Decoration> OnMultiplayerSynchHasRemovedAPackage;
        public Action OnMultiplayerChangesSynched;

        public DecorationManager(uint uniqueId, uint startingId = 0) : base(uniqueId, startingId)
        {
        }

        protected override Decoration MakeSystem(Guid id)
        {
            return new Decoration();
        }

        protected override Guid GetIdOfSystem(Decoration system)
        {
            return Guid.Empty;
        }

        public override void OnPackageToBeRemovedByMultiplayerSynch(Decoration system)
        {
            OnMultiplayerSynchHasRemovedAPackage?.Invoke(system);
        }

        /// <summary>
        /// The synched event fires only after a successful load under multiplayer criteria; a
        /// failed load or one under other criteria raises nothing.
        /// </summary>
        public override bool Load(SuperSaverBytesWithId s, SaveCriteria criteria, System.Version version = null)
        {
            var successfullyLoaded = base.Load(s, criteria, version);

            if (successfullyLoaded)
            {
                if (criteria == SaveCriteria.multiplayer)
                {
                    OnMultiplayerChangesSynched?.Invoke();
                }
            }

            return successfullyLoaded;
        }
    }
}
