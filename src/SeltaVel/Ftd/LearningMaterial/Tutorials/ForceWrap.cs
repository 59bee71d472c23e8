
/*
 * Holds a Force reference so tutorial step lambdas read whatever force is assigned later.
 */
namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    public class ForceWrap
    {
        public Force Force { get; set; } = null;

        public ForceWrap(Force force)
        {
            Force = force;
        }

        public ForceWrap()
        {
            
        }
    }
}
