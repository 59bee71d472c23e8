/*
 * Registers seven named timing profiles under one "AI" grouping when the module is added to a
 * profile collection, and exposes each one as a property for other code to time its work with.
 * Each property stays null until OnAdd has run, since OnAdd is the only place that assigns them.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Blocks.Ai
{
    public class AiProfiler : AbstractModule<AiProfiler>
    {
        #region Basic

        public IProfile LwcFire { get; private set; }

        public IProfile LwcAim { get; private set; }

        public IProfile LwcFailSafeSelf { get; private set; }

        public IProfile LwcFailSafeFriendlies { get; private set; }

        public IProfile AiRoutines { get; private set; }

        public IProfile MunitionWarning { get; private set; }

        public IProfile MunitionWarningFromDetection { get; private set; }

        #endregion

        public override void OnAdd(IProfileCollection collection)
        {
            // All seven profiles created below share this one grouping.
            var grouping = new Grouping(collection, "AI");
            LwcFire = new BasicProfileInDefault(collection, grouping, "LWC fire");
            LwcAim = new BasicProfileInDefault(collection, grouping, "LWC aim");
            LwcFailSafeSelf = new BasicProfileInDefault(collection, grouping, "LWC failsafe self");
            LwcFailSafeFriendlies = new BasicProfileInDefault(collection, grouping, "LWC failsafe friendlies");

            AiRoutines = new BasicProfileInDefault(collection, grouping, "AIRoutines");

            MunitionWarning = new BasicProfileInDefault(collection, grouping, "Munition Warning");
            MunitionWarningFromDetection = new BasicProfileInDefault(collection, grouping, "Munition Warning (det. eqp.)");
        }
    }
}
