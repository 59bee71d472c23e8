/*
 * Groups a world's physics, board layout, areas, weather, phases, unlocks, game constants and
 * distance data, and the static i holds the current instance. Distances can come from a background
 * Task. LoadDistances stores the task, and the first read of Distances blocks until it finishes
 * and keeps its result. After deserialization, PostLoadInitiate links the parts in a fixed order,
 * while a new world runs FirstCreationInitiate.
 */
using SeltaVel.Ftd.Planets.World.Areas;
using SeltaVel.Ftd.Planets.World.Distances;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Planets.World.Phases;
using SeltaVel.Ftd.Planets.World.Physics;
using SeltaVel.Ftd.Planets.World.Unlocks;
using SeltaVel.Ftd.Planets.World.Weather;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace SeltaVel.Ftd.Planets.World
{
    public class WorldSpecification
    {
        public WorldSpecificationPhysics Physics
        {
            get;
            set;
        }

        public WorldSpecificationBoardLayout BoardLayout
        {
            get;
            set;
        }

        public WorldSpecificationAreas Areas
        {
            get;
            set;
        }

        public WorldSpecificationWeather Weather
        {
            get;
            set;
        }

        public WorldSpecificationPhases Phases
        {
            get;
            set;
        }

        public WorldSpecificationUnlocks Unlocks
        {
            get;
            set;
        }

        public GameConstantsConfiguration GameConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// A read after LoadDistances waits on the task, so the calling thread blocks until loading
        /// ends. If the task faulted, Wait throws its AggregateException from this getter.
        /// </summary>
        [JsonIgnore]
        public WorldSpecificationDistances Distances
        {
            get
            {
                bool loadingDistances = this._loadingDistances;
                if (loadingDistances)
                {
                    this._loadDistancesTask.Wait();
                    this._loadingDistances = false;
                    this._distances = this._loadDistancesTask.Result;
                    this._loadDistancesTask.Dispose();
                    this._loadDistancesTask = null;
                }
                return this._distances;
            }
            // An assigned value takes priority: any pending load is waited for and its result is
            // thrown away.
            set
            {
                this._distances = value;
                bool loadPending = this._loadDistancesTask != null;
                if (loadPending)
                {
                    this._loadDistancesTask.Wait();
                    this._loadingDistances = false;
                    this._loadDistancesTask.Dispose();
                    this._loadDistancesTask = null;
                }
            }
        }

        /// <summary>
        /// A load that is already pending is waited out and disposed before the new task takes its
        /// place. The new task is only waited on at the next Distances read.
        /// </summary>
        public void LoadDistances(Task<WorldSpecificationDistances> loadTask)
        {
            bool loadPending = this._loadDistancesTask != null;
            if (loadPending)
            {
                this._loadDistancesTask.Wait();
                this._loadDistancesTask.Dispose();
            }
            this._loadingDistances = true;
            this._loadDistancesTask = loadTask;
        }

        public WorldSpecification()
        {
            this.Physics = new WorldSpecificationPhysics();
            this.BoardLayout = new WorldSpecificationBoardLayout();
            this.Areas = new WorldSpecificationAreas();
            this.Weather = new WorldSpecificationWeather();
            this.Phases = new WorldSpecificationPhases();
            this.Unlocks = new WorldSpecificationUnlocks();
            this.GameConfiguration = new GameConstantsConfiguration();
            // This goes through the setter; no task is pending yet, so it just stores the blank
            // distances.
            this.Distances = new WorldSpecificationDistances();
        }

        public void PostLoadInitiate()
        {
            // Areas initialise from BoardLayout and Weather before BoardLayout initialises from
            // Areas.
            this.Areas.PostLoadInitiate(this.BoardLayout, this.Weather);
            this.BoardLayout.PostLoadInitiate(this.Areas);
            this.Phases.PostLoadInitiate();
            this.Unlocks.PostLoadInitate();
            this.GameConfiguration.PostLoadInitiate();
            this.Distances.PostLoadInitiate();
        }

        public void FirstCreationInitiate()
        {
            this.BoardLayout.FirstCreationInitiate();
            this.Weather.FirstCreationInitiate();
            this.Phases.FirstCreationInitiate();
            this.Distances.FirstCreationInitiate();
        }

        /// <summary>
        /// Backing value for Distances. It is out of date while _loadingDistances is true.
        /// </summary>
        private WorldSpecificationDistances _distances = null;

        private Task<WorldSpecificationDistances> _loadDistancesTask;

        private bool _loadingDistances = false;

        [JsonIgnore]
        public static WorldSpecification i
        {
            get;
            set;
        }
    }
}
