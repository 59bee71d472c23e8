/*
 * Serializable container for a custom battle setup: the team list, rules, and the global spawn,
 * location and resource values edited by the tabs. Adding or removing a team renumbers the default
 * team names. Spawn placement first arranges the teams evenly on a circle around the origin, then
 * lets each team place its own blueprints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SeltaVel.Ui.CustomBattleMode
{
    [Serializable]
    public class CustomBattleSettings
    {
        public List<CustomBattleSetupTeam> Teams;

        public CustomBattleRules Rules;
 

        /// <summary>
        /// Chains to the flag constructor with false, giving an empty team list and new rules but
        /// no default teams.
        /// </summary>
        public CustomBattleSettings() : this(false)
        {
        }

        public float BlueprintSpawnAngleDefault = 0f;
        public float BlueprintSpawnAltitudeDefault = 0f;
        public float BoardSectionEast = 0f;
        public float BoardSectionNorth = 0f;
        public bool SymmetricMaterial = true;
        public float MaterialsPerTeam = 0f;
        public float ResourceDrop = 0f;
        public float SpawnDistanceBetweenTeams = 1000f;

        public CustomBattleSettings(bool init)
        {
            Teams = new ();
            Rules = new CustomBattleRules();
            if (init)
            {
                AddDefaultTeams();
            }
        }

        /// <summary>
        /// Adds two teams; each `AddTeam` call renumbers the default names.
        /// </summary>
        public void AddDefaultTeams()
        {
            AddTeam();
            AddTeam();
            

        }

        public CustomBattleSetupTeam AddTeam()
        {
            CustomBattleSetupTeam team = new CustomBattleSetupTeam();
            Teams.Add(team);
            TryDefaultRename();
            return team;
        }

        public bool RemoveTeam(CustomBattleSetupTeam team)
        {
            bool result = Teams.Remove(team);
            TryDefaultRename();
            return result;
        }

        /// <summary>
        /// Passes 1-based positions; for example, after the first of three teams is removed, the
        /// other two are offered names for 1 and 2.
        /// </summary>
        public void TryDefaultRename()
        {
            for (int index = 0; index < Teams.Count; ++index)
            {
                Teams[index].TryDefaultRename(index + 1);
            }
                
        }

        /// <summary>
        /// Clears the flag on every team first, so at most one team is the player team; passing
        /// null leaves none.
        /// </summary>
        public void SetPlayerTeam(CustomBattleSetupTeam team)
        {
            foreach (var customBattleTeam in Teams)
            {
                customBattleTeam.IsPlayerTeam = false;
            }

            if (team != null) team.IsPlayerTeam = true;
        }

        

        /// <summary>
        /// Team positions are assigned before each team places its blueprints.
        /// </summary>
        public void SetBlueprintGlobalPositions()
        {
            SetTeamGlobalPositions(Vector3.zero, Quaternion.identity);
            foreach (var team in Teams)
            {
                team.SetBlueprintGlobalPositions();
            }
        }


        private void SetTeamGlobalPositions(Vector3 globalPosition, Quaternion globalRotation)
        {
            // Worked example: 2 teams at 1000 give a half distance of 500 and an angle of 180, so
            // team 0 sits at (0,0,-500) and team 1 at (0,0,500), 1000 apart. With zero teams the
            // loop never runs.
            float halfDistance = SpawnDistanceBetweenTeams / 2;
            float angle = 360f / Teams.Count;

            for (int index = 0; index < Teams.Count; ++index)
            {
                CustomBattleSetupTeam team = Teams[index];
                // Team 0 sits on the negative forward axis with no turn, so with an identity base
                // rotation each team's rotation faces it toward the centre.
                var rotation = Quaternion.AngleAxis(angle * index, Vector3.up);
                var position = rotation * (-halfDistance * Vector3.forward);
                team.GLobalPosition = globalPosition + position;
                team.GLobalRotation = globalRotation * rotation;
            }

        }
    }
}
