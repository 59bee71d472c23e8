/*
 * Holds an empty class with only a parameterless constructor.
 */
namespace SeltaVel.LearningToCode
{
    public class GameStuff
    {
        public GameStuff()
        {
            
        }
    }
}
