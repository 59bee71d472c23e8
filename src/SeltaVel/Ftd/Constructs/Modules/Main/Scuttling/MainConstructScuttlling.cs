/*
 * Adds up scuttling points for a main construct and scraps a non-player vehicle once they pass a
 * threshold. On the server only, the constructor registers a once-per-second update and builds
 * nine rules, each holding its own accumulated points. The update sums those points, adds
 * block-tag points when Data enables tags, and compares the total with Data's threshold. Block
 * destroy and repair calls keep the tag total running between updates, and clean-up unregisters
 * the update before releasing Data.
 */
using System.Collections.Generic;
using System.Text;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Modding;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
    [ConstructModule(typeof(IMainConstructScuttling), typeof(IMainConstructScuttlingRestricted))]
    public class MainConstructScuttlling : AbstractMainConstructModule<MainConstruct, Block, BlockPart>, IMainConstructScuttling, IMainConstructScuttlingRestricted
    {
        const string SCUTTLE_TAG = "Scuttle";

        /// <summary>
        /// Filled on each update from the rules' text, and only for vehicles not on the player
        /// team; otherwise it stays empty.
        /// </summary>
        public string ScuttleText { get; private set; } = "";
        StringBuilder _scuttlingText = new StringBuilder();

        private List<ScuttlingRule> _allScuttlingRules = new List<ScuttlingRule>();
        private float _scuttlingPoints;
        private float _tagsRuleScuttlingPoints;
        /// <summary>
        /// Limits shared by the rules and the update; the default instance is created with id 0.
        /// </summary>
        public ScuttlingData Data { get; set; } = new ScuttlingData(0U);

        public override ulong UniqueSetId
        {
            get
            {
                return 6367170UL;
            }
        }

        public MainConstructScuttlling(MainConstruct construct) : base(construct)
        {
            // Clients get no update handler and an empty rule list, so the rule loops do nothing
            // and points stay at zero there.
            if (!Net.IsClient)
            {
                GameEvents.Once_Second.RegWithEvent(UpdateScuttlingConditions);

                _allScuttlingRules.Add(new MinAltitudeScuttlingRule(this, "MinAltitude"));
                _allScuttlingRules.Add(new MaxAltitudeScuttlingRule(this, "MaxAltitude"));
                _allScuttlingRules.Add(new MinHealthScuttlingRule(this, "MinHealth"));
                _allScuttlingRules.Add(new MaxDistanceScuttlingRule(this, "MaxDistance"));

                _allScuttlingRules.Add(new MinPowerQuantityScuttlingRule(this, "MinPowerQuantity"));
                _allScuttlingRules.Add(new MinPowerStorageScuttlingRule(this, "MinPowerStorage"));
                _allScuttlingRules.Add(new MinMaterialQuantityScuttlingRule(this, "MinMaterialQuantity"));
                _allScuttlingRules.Add(new MinMaterialStorageScuttlingRule(this, "MinMaterialStorage"));

                _allScuttlingRules.Add(new OutOfControlScuttlingRule(this, "OutOfControlTime"));
            }
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.DataUnregistration)
            {
                if (!Net.IsClient) GameEvents.Once_Second.UnregWithEvent(UpdateScuttlingConditions);
                Data.CleanUp();
            }
        }

        public List<ScuttlingRule> AllScuttlingRules
        {
            get
            {
                return _allScuttlingRules;
            }
        }

        public float ScuttlingPoints
        {
            get
            {
                return _scuttlingPoints;
            }
        }

        public float TagsScuttlingPoints
        {
            get
            {
                return _tagsRuleScuttlingPoints;
            }
        }

        public bool IsScuttling
        {
            get
            {
                // The comparison is strictly greater: with the default threshold of 50, a total of
                // exactly 50 does not scuttle, while 50.5 does.
                return ScuttlingPoints > Data.PointsThreshold.Us;
            }
        }

        public void BlockRepaired(Block B)
        {
            float specifiedValue = 0f;
            // A block whose name carries the Scuttle tag with a number gives that many points back
            // when repaired, undoing what its destruction added.
            if (Strings.ExtractData<float>(B.IdSet.Name, out specifiedValue, SCUTTLE_TAG)) _tagsRuleScuttlingPoints -= specifiedValue;
        }

        public void BlockDestroyed(Block B)
        {
            float specifiedValue = 0f;
            // This is a running total over the vehicle's life. Reset does not touch it, and it
            // counts toward the score only while tags are enabled.
            if (Strings.ExtractData<float>(B.IdSet.Name, out specifiedValue, SCUTTLE_TAG)) _tagsRuleScuttlingPoints += specifiedValue;
        }

        private void UpdateScuttlingConditions(ITimeStep dt)
        {
            _scuttlingText.Clear();
            ScuttleText = "";

            if (Net.IsClient) return;

            // The clean-up check of the instance's setting: none when off, only non-player vehicles for AI, every vehicle
            // otherwise. A vehicle it hands to scrapping is done with.
            ConstructableCleanUp cleanUp = InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp;
            if (cleanUp != ConstructableCleanUp.Off && (cleanUp != ConstructableCleanUp.Ai || !IsPlayerTeam()) && EnemyConstructableStateChecker.Initialise(_construct)) return;

            // Points are rebuilt from zero each second from the rules' own accumulated values.
            // Example: rules at 20 and 15, plus 20 tag points with tags enabled, give 55, which is
            // above a threshold of 50.
            _scuttlingPoints = 0f;

            foreach (ScuttlingRule rule in _allScuttlingRules)
            {
                rule.Check(_scuttlingText);
                _scuttlingPoints += rule.AccumulatedPoints;
            }
            if (Data.TagsEnabled.Us) _scuttlingPoints += _tagsRuleScuttlingPoints;

            bool isPlayerTeam = IsPlayerTeam();
            if (!isPlayerTeam)
            {
                ScuttleText = _scuttlingText.ToString();
            }

            // Player-team vehicles can reach the threshold and report IsScuttling, but they are
            // never disposed of here.
            if (IsScuttling)
            {
                if (!isPlayerTeam)
                {
                    EnemyConstructableStateChecker.DisposeOf(_construct, isPlayerTeam);
                }
            }
        }

        public bool IsPlayerTeam()
        {
            // A missing faction also gives false, because the null-conditional result never equals
            // FactionController.None.
            if (_construct == null) return false;
            var faction = InstanceSpecification.i.Factions.GetFaction(_construct.GetTeam());
            return faction?.eController == FactionController.None;
        }

        public void Reset()
        {
            foreach (ScuttlingRule rule in _allScuttlingRules)
            {
                rule.Reset();
            }
            _scuttlingPoints = 0;
        }
    }
}
