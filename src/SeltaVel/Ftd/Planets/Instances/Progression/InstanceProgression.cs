/*
 * Holds the progression data saved with an instance: game time, the explored fog-of-war grid, the
 * player strength assessment and campaign area capture. AreaCapture is built with
 * GAME_STATE.AttackLogic, and PostLoadInitiate passes that value to it again after loading.
 * DeepCopy duplicates the grid cell by cell and hands the two sub-objects to their own DeepCopy.
 */
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Modes.Campaign.AreaCapturing;
using SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Progression
{
    [System.Serializable]
    public class InstanceProgression
    {
        public float GameTime
        {
            get;
            set;
        }

        /// <summary>
        /// The fog of war matrix
        /// </summary>
        public bool[,] FoWExplored
        {
            get;
            set;
        }

        /// <summary>
        /// Planet Wide FoW surface area
        /// </summary>
        [JsonIgnore]
        public int FowExploredSize
        {
            get
            {
                // Only the first dimension is reported, so this matches the full grid size only
                // for square grids; a null grid reports 0.
                return FoWExplored != null ? FoWExplored.GetLength(0) : 0;
            }

        }

        /// <summary>
        /// Reference to a players strength over time
        /// </summary>
        public StrengthAssessment StrengthAssessment
        {
            get;
            set;
        } = new StrengthAssessment();

        /// <summary>
        /// Campaign information about areas captured
        /// </summary>
        public AreaCapture AreaCapture
        {
            get;
            set;
        } = new AreaCapture(GAME_STATE.AttackLogic);


        public InstanceProgression()
        {
            // The grid starts empty rather than null so that DeepCopy and FowExploredSize have a
            // grid to measure.
            FoWExplored = new bool[0, 0];
        }



        public InstanceProgression DeepCopy()
        {
            InstanceProgression copy = new InstanceProgression
            {
                GameTime = GameTime,
            };

            // GetLength is called directly on FoWExplored, so this needs a non-null grid; the 0 by
            // 0 default copies to another empty grid.
            copy.FoWExplored = new bool[FoWExplored.GetLength(0), FoWExplored.GetLength(1)];

            for (int x = 0; x < FoWExplored.GetLength(0); x++)
            {
                for (int z = 0; z < FoWExplored.GetLength(1); z++)
                {
                    copy.FoWExplored[x, z] = FoWExplored[x, z];
                }
            }
            
            // The initialiser already built default AreaCapture and StrengthAssessment objects,
            // and these lines replace them with copies of this instance's objects.
            copy.AreaCapture = AreaCapture.DeepCopy();
            copy.StrengthAssessment = StrengthAssessment.DeepCopy();

            return copy;
        }





        /// <summary>
        /// Called after loaded,  resolves dynamic constructor references.
        /// </summary>
        public void PostLoadInitiate()
        {
            AreaCapture.PostLoadInitiate(GAME_STATE.AttackLogic);
        }



        public void RemovePersonalDataWhenSavingPlanet()
        {
            // Only game time and strength history are cleared; the explored grid and area capture
            // stay in the saved planet.
            GameTime = 0;
            StrengthAssessment = new StrengthAssessment();
        }




    }
}
