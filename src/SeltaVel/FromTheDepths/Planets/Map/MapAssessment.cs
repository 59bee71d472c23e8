/*
 * Runs a single pass over a board layout's grid of sections, letting caller-supplied delegates
 * choose and receive sections, then marks itself up to date so that later calls do nothing until
 * UpToDate is cleared.
 */
using SeltaVel.Ftd.Planets.World.Layouts;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class MapAssessment
    {
        public bool UpToDate { get; set; }

        public DOkayToProcessFn OkayToProcessFn { get; set; }
        
        public DFound FoundFn { get; set; }
        
        public DFinished FinishedFn { get; set; }

        public delegate bool DOkayToProcessFn(MapBoardSection MBS);

        public delegate void DFound(MapBoardSection MBS); 
        
        public delegate void DFinished();

        public void Regenerate(WorldSpecificationBoardLayout boardLayout)
        {
            if (UpToDate) return;
            
            // Visits every east-west by north-south cell; a 3 by 2 layout gives six checks, and
            // FinishedFn runs even when none of them pass.
            for (var i = 0; i < boardLayout.EastWestBoardSectionCount; i++)
            {
                for (var j = 0; j < boardLayout.NorthSouthBoardSectionCount; j++)
                {
                    var mbs = boardLayout.BoardSections[i, j];
                    
                    if (OkayToProcessFn(mbs))
                    {
                        FoundFn(mbs);
                    }
                }
            }

            FinishedFn();
            UpToDate = true;
        }
    }
}
