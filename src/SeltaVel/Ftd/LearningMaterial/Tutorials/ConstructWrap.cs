
/*
 * Holds a MainConstruct reference so step predicates can read the construct after it is assigned
 * later.
 */
namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    public class ConstructWrap
    {
        public MainConstruct Construct { get; set; } = null;

        public ConstructWrap(MainConstruct con)
        {
            Construct = con;
        }

        public ConstructWrap()
        {
            
        }
    }
}
