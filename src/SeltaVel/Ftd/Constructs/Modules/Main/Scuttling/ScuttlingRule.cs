/*
 * Defines the abstract base for one scuttling rule. The constructor finds, by property name on
 * ScuttlingData, a float threshold and optional enabled and reset switches, and binds them as Var
 * objects. Check is called repeatedly: when the rule is enabled it runs the subclass CustomCheck,
 * adds PointsToAdd to a running total on each broken check, and otherwise clears the total unless
 * reset is switched off. AddInterpretters builds editable controls for the player's team and
 * read-only text for others. The threshold row turns red after a broken check.
 */
using System;
using System.Linq;
using System.Text;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
    public abstract class ScuttlingRule
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every rule for labels and
        /// property-name patterns.
        /// </summary>
        public static ILocFile _locFile;

        protected string _thresholdName = string.Empty;

        protected string _enabledName = string.Empty;

        protected string _resetName = string.Empty;

        /// <summary>
        /// Grows by PointsToAdd on each broken check and returns to zero through Reset.
        /// </summary>
        protected float _accumulatedPoints = 0;

        protected ScuttlingData _scuttlingData = null;

        protected MainConstruct _construct = null;

        protected MainConstructScuttlling _scuttlingModule = null;

        protected Var<bool> _resetState = null;

        protected Var<bool> _enabledState = null;

        protected Var<float> _thresholdValue = null;

        /// <summary>
        /// Set at the end of each Check and read by the threshold rows to pick red or white text.
        /// </summary>
        protected bool _brokenLastCheck = false;

        static ScuttlingRule()
        {
            ScuttlingRule._locFile = Loc.GetFile("Modules_Main_Scuttling_ScuttlingRule");
        }

        public ScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName)
        {
            // The rule name doubles as the name of the ScuttlingData property that holds its
            // threshold.
            _thresholdName = ruleName;
            _scuttlingModule = scuttlingModule;
            _scuttlingData = scuttlingModule.Data;
            _construct = scuttlingModule._construct;

            AttribSet set = ProtoSync.Gather(typeof(ScuttlingData));

            // Needs an exact property-name match; without one _thresholdValue stays null and
            // AddInterpretterThreshold adds no rows.
            IAttrib attrib = set.Attributes.FirstOrDefault(t => t.Property.Name == this.Name);
            if (attrib != null) _thresholdValue = attrib.GetVar<float>(_scuttlingData);

            // The enabled property name comes from a localised format with the fallback pattern
            // "{0}Enabled", so a rule named "Height" looks for "HeightEnabled". The same string is
            // kept as the toggle label.
            attrib = set.Attributes.FirstOrDefault(t => t.Property.Name == ScuttlingRule._locFile.Format("String_Enabled", "{0}Enabled", Name));
            if (attrib != null)
            {
                _enabledState = attrib.GetVar<bool>(_scuttlingData);
                _enabledName = ScuttlingRule._locFile.Format("String_Enabled", "{0}Enabled", Name);
            }
            // Same lookup with the "{0}Reset" pattern; a missing property leaves _resetState null,
            // which Check treats as auto-reset on.
            attrib = set.Attributes.FirstOrDefault(t => t.Property.Name == ScuttlingRule._locFile.Format("String_Reset", "{0}Reset", Name));
            if (attrib != null)
            {
                _resetState = attrib.GetVar<bool>(_scuttlingData);
                _resetName = ScuttlingRule._locFile.Format("String_Reset", "{0}Reset", Name);
            }
        }

        protected virtual float PointsToAdd
        {
            get
            {
                return 1;
            }
        }

        public bool IsEnabled
        {
            get
            {
                // A rule with no enabled property counts as enabled.
                return _enabledState == null || _enabledState.Us;
            }
        }

        public string Name
        {
            get
            {
                return _thresholdName;
            }
        }
        public float AccumulatedPoints
        {
            get
            {
                return _accumulatedPoints;
            }
        }

        public virtual void AddInterpretters(ConsoleUiScreen screen)
        {
            ScreenSegmentTable teamTable = screen.CreateTableSegment(3, 1);
            ScreenSegmentTable enemyTable = screen.CreateTableSegment(3, 1);

            // The two tables use opposite conditions, so only one of them shows at a time.
            teamTable.SetConditionalDisplay(() => _scuttlingModule.IsPlayerTeam());

            if (_enabledState != null)
            {
                teamTable.AddInterpretter(Quick.Toggle<ScuttlingData>(_scuttlingData, (ScuttlingData I) => _enabledName));
            }
            if (_resetState != null)
            {
                SubjectiveToggle<Var<bool>> s = teamTable.AddInterpretter(Quick.Toggle<ScuttlingData>(_scuttlingData, (ScuttlingData I) => _resetName));
                // Greys out the reset toggle while the rule is disabled, because reset has no
                // effect then.
                s.FadeOut = M.m<Var<bool>>((Var<bool> I) => !_enabledState.Us);
            }

            enemyTable.SetConditionalDisplay(() => !_scuttlingModule.IsPlayerTeam());

            if (_enabledState != null)
            {
                enemyTable.AddInterpretter(SubjectiveDisplay<ScuttlingRule>.Quick(this, M.m<ScuttlingRule>((ScuttlingRule I) => (I._enabledState.Us) ? ScuttlingRule._locFile.Get("Display_Enabled", "Enabled", true) : ScuttlingRule._locFile.Get("Display_Disabled", "Disabled", true))));
            }
            if (_resetState != null)
            {
                SubjectiveDisplay<ScuttlingRule> s = enemyTable.AddInterpretter(SubjectiveDisplay<ScuttlingRule>.Quick(this, M.m<ScuttlingRule>((ScuttlingRule I) => (I._resetState.Us) ? ScuttlingRule._locFile.Get("Display_Autoreset", "Auto-reset", true) : ScuttlingRule._locFile.Get("Display_NoAutoreset", "No auto-reset", true))));
                s.FadeOut = M.m<ScuttlingRule>((ScuttlingRule I) => !_enabledState.Us);
            }
            // Threshold rows go into both tables after the toggles, and subclasses can override
            // how they are drawn.
            AddInterpretterThreshold(teamTable, enemyTable);
        }

        protected virtual void AddInterpretterThreshold(ScreenSegmentTable tablePlayer, ScreenSegmentTable tableEnemy)
        {
            if (_thresholdValue != null)
            {
                SubjectiveFloatClampedWithNub<Var<float>> thresholdInterp = tablePlayer.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub<ScuttlingData>(_scuttlingData, (ScuttlingData I) => Name, (Func<float, string>)null));
                thresholdInterp.TextColor = M.m<Var<float>>((Var<float> I) => (this._brokenLastCheck) ? Color.red : Color.white);
                thresholdInterp.FadeOut = M.m<Var<float>>((Var<float> I) => !_enabledState.Us);
                // The enemy side only sees text in the form "Name: value".
                SubjectiveDisplay<ScuttlingRule> tablestat = tableEnemy.AddInterpretter(SubjectiveDisplay<ScuttlingRule>.Quick(this, M.m<ScuttlingRule>((ScuttlingRule I) => I.Name + ": " + I._thresholdValue.Us.ToString())));
                tablestat.TextColor = M.m<ScuttlingRule>((ScuttlingRule I) => (this._brokenLastCheck) ? Color.red : Color.white);
                tablestat.FadeOut = M.m<ScuttlingRule>((ScuttlingRule I) => !_enabledState.Us);
            }
        }

        public void Reset()
        {
            _accumulatedPoints = 0;
        }

        /// <summary>
        /// Worked example with PointsToAdd 1: three broken checks give 3. With reset on, one
        /// passing check brings it back to 0; with reset off it stays 3. A disabled rule always
        /// clears the total and reports false.
        /// </summary>
        public virtual bool Check(StringBuilder sb)
        {
            if (_enabledState.Us)
            {
                bool brokenSomething = CustomCheck(sb);
                if (brokenSomething)
                {
                    _accumulatedPoints += PointsToAdd;
                }
                else if (_resetState == null || _resetState.Us)
                {
                    Reset();
                }
                // Recorded after the points update, so the red text reflects the latest check.
                _brokenLastCheck = brokenSomething;
                return brokenSomething;
            }
            else
            {
                _brokenLastCheck = false;
                Reset();
                return false;
            }
        }
        /// <summary>
        /// Subclasses return true when their condition is broken, and they receive the caller's
        /// StringBuilder.
        /// </summary>
        protected abstract bool CustomCheck(StringBuilder sb);

        protected float HorizontalDistance(Vector3 v, Vector3 w)
        {
            // Zeroing y leaves only the x/z separation, so (3,10,4) against (0,0,0) gives 5.
            Vector3 u = v - w;
            u.y = 0;
            return u.magnitude;
        }
    }
}
