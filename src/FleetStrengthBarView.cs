/*
 * Draws one fleet strength bar per battle team. Each call to DrawYourself rebuilds the bar list
 * from the current teams and their factions, then GuiEntry lays the bars out end to end, scaled
 * against the instance's allowable battle points. The offsets and the flip flag set in the
 * constructor apply to every bar.
 */
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ftd.Planets.Instances;

public class FleetStrengthBarView
{
    SO_FleetStrengthBarView _s = null;

    public FleetStrengthBarView(float downBy, float inByBothSides, bool upsideDown)
    {
        _downBy = downBy;
        _inByBothSides = inByBothSides;
        _upsideDown = upsideDown;     

        _s = SeltaVel.FromTheDepths.Game.LazyLoader.FleetStrengthBarView.Get();
    }

    float _downBy = 0;
    float _inByBothSides = 0;
    public bool _upsideDown = false;

	List<FleetStrengthBar> _factions = new List<FleetStrengthBar>();

	public void Reset()
	{
		_factions.Clear ();
	}

	public void Add(FleetStrengthBar bar)
	{
		_factions.Add (bar);
	}

	public void GuiEntry()
    {
		float max = InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints;

        float start = 0;
        foreach (FleetStrengthBar bar in _factions)
        {
            bar.GuiEntry(start, max, _downBy, _inByBothSides, _upsideDown);	
			// Bars start where the previous allowance ended: allowances 30 and 50 start at 0 and
			// 30, so together they reach 80 of max.
			start += bar.Allowance;
        }
	}

    public void DrawYourself()
    {
        // Add only appends, so without clearing, each frame's bars would pile onto the last
        // frame's.
        Reset();

		foreach (BattleForce team in BattleOrchestrator.Instance.BattleForceManager.Teams) 
		{
			var faction = FactionSpecifications.i.GetFaction (team.Team);

			Add (new FleetStrengthBar {
				Name = faction.AbreviatedName,
				Allowance = team.Allowance,
				InPlay = team.TotalForcePointsInPlay (),
				Total = team.TotalForcePointsRemainingInDeck (),
                Color = faction.Color
			});
		}

        GuiEntry();
    }
}
