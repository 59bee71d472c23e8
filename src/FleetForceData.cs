/*
 * Holds the map's selection state: the fleets and forces on show, the ones the player has
 * selected, the one under the cursor, and whether the view works on fleets or on forces. The click
 * handlers first switch the view, which can wipe or convert the other category. They then edit the
 * matching selected list, depending on whether Shift is held. The All lists are rebuilt through
 * CreateAllFleetsFromList and CreateAllForcesFromFleet, and RemoveAnyFromSelectedThatAreNotInAll
 * then trims the selections and hover targets to them. A hover target lapses after five
 * WipeMouseOvers calls unless it is set again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Unity;

public class FleetForceData
{
    /// <summary>
    /// Counts down in WipeMouseOvers; the hovered fleet is cleared once it reaches zero, so the
    /// caller must keep re-setting the hover to keep it alive.
    /// </summary>
    private int _mouseOverFleetCounter;
    private Fleet _mouseOverFleet;
    private int _mouseOverForceCounter;
    private Force _mouseOverForce;

    /// <summary>
    /// A fleet counts as selected either directly or when any selected force belongs to it, so a
    /// fleet still shows as selected while the view is on forces.
    /// </summary>
    public bool IsSelected(Fleet theFleet)
    {
        bool result;
        if (this.SelectedFleets.Contains(theFleet))
        {
            result = true;
        }
        else
        {
            bool forceOfFleetSelected = this.SelectedForces.Any((Force t) => t.Fleet == theFleet);
            if (forceOfFleetSelected)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    public Fleet MouseOverFleet
    {
        get
        {
            return this._mouseOverFleet;
        }
        set
        {
            // A null value is ignored, so assigning null never clears the hover; it is cleared
            // only by the countdown in WipeMouseOvers.
            if (value != null)
            {
                this._mouseOverFleetCounter = 5;
                this._mouseOverFleet = value;
            }
        }
    }

    public Force MouseOverForce
    {
        get
        {
            return this._mouseOverForce;
        }
        set
        {
            if (value != null)
            {
                this._mouseOverForceCounter = 5;
                this._mouseOverForce = value;
            }
        }
    }

    public void WipeMouseOvers()
    {
        // Example: after a hover is set, the counter goes 5, 4, 3, 2, 1, 0, so the fifth call
        // clears it; with no new hover the counter keeps going below zero.
        this._mouseOverFleetCounter--;
        if (this._mouseOverFleetCounter <= 0 && this._mouseOverFleet != null)
        {
            this._mouseOverFleet = null;
        }
        this._mouseOverForceCounter--;
        if (this._mouseOverForceCounter <= 0 && this._mouseOverForce != null)
        {
            this._mouseOverForce = null;
        }
    }

    public enumForceFleetView View { get; private set; }

    public List<Fleet> AllFleets = new List<Fleet>();

    public List<Fleet> SelectedFleets = new List<Fleet>();

    public List<Force> AllForces = new List<Force>();

    public List<Force> SelectedForces = new List<Force>();

    public FleetForceData()
    {
        this.View = enumForceFleetView.force;
    }

    /// <summary>
    /// Returns false and changes nothing when newView is already the view, and true otherwise. With
    /// FleetsToFlagshipsForcesToFleets, selected forces become their distinct parent fleets, or
    /// selected fleets become their flagships, and fleets without a flagship drop out.
    /// WipeOldCategory only clears the list of the view being left. Any other change value keeps
    /// both lists.
    /// </summary>
    public bool ChangeView(enumForceFleetView newView, ViewChange change)
    {
        bool result;
        if (newView != this.View)
        {
            enumForceFleetView previousView = this.View;
            this.View = newView;
            if (previousView == enumForceFleetView.force && this.View == enumForceFleetView.fleet)
            {
                if (change == ViewChange.FleetsToFlagshipsForcesToFleets)
                {
                    // The fleets are cleared first, so the new fleet selection holds only the
                    // fleets of the forces that were selected.
                    this.SelectedFleets.Clear();
                    using (List<Force>.Enumerator enumerator = this.SelectedForces.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Force force = enumerator.Current;
                            if (!this.SelectedFleets.Contains(force.Fleet))
                            {
                                this.SelectedFleets.Add(force.Fleet);
                            }
                        }
                    }
                    this.SelectedForces.Clear();
                }
                else if (change == ViewChange.WipeOldCategory)
                {
                    this.SelectedForces.Clear();
                }
            }
            else if (previousView == enumForceFleetView.fleet && this.View == enumForceFleetView.force)
            {
                if (change == ViewChange.FleetsToFlagshipsForcesToFleets)
                {
                    using (List<Fleet>.Enumerator enumerator = this.SelectedFleets.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Fleet fleet = enumerator.Current;
                            if (fleet.HasFlagship)
                            {
                                // Add skips duplicates, and any forces still in SelectedForces are
                                // kept, so flagships are appended to them.
                                this.AddToSelectedForces(fleet.GetFlagship(), AdditionType.Add);
                            }
                        }
                    }
                    this.SelectedFleets.Clear();
                }
                else if (change == ViewChange.WipeOldCategory)
                {
                    this.SelectedFleets.Clear();
                }
            }
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Each removal steps the index back and shrinks the count, so the element that shifts into the
    /// freed slot is checked next. Example: with [A,B,C], where A and B are no longer in AllFleets,
    /// A is removed at 0, B moves to 0 and is removed, and then C is checked.
    /// </summary>
    public void RemoveAnyFromSelectedThatAreNotInAll()
    {
        int index = 0;
        int selectedCount = this.SelectedFleets.Count;
        index = 0;
        while (index < selectedCount)
        {
            if (!this.AllFleets.Contains(this.SelectedFleets[index]))
            {
                this.SelectedFleets.RemoveAt(index);
                index--;
                selectedCount--;
            }
            index++;
        }
        selectedCount = this.SelectedForces.Count;
        index = 0;
        while (index < selectedCount)
        {
            if (!this.AllForces.Contains(this.SelectedForces[index]))
            {
                this.SelectedForces.RemoveAt(index);
                index--;
                selectedCount--;
            }
            index++;
        }
        // A hover target that is no longer in its All list is handled here as well as the
        // selections.
        if (this.MouseOverForce != null)
        {
            if (!this.AllForces.Contains(this.MouseOverForce))
            {
                this.MouseOverForce = null;
            }
        }
        if (this.MouseOverFleet != null)
        {
            if (!this.AllFleets.Contains(this.MouseOverFleet))
            {
                this.MouseOverFleet = null;
            }
        }
    }

    /// <summary>
    /// Add (and Single, each fleet of a map selection) adds the fleet once; NewList (and Completely,
    /// the blockaded fleet shown) makes it the whole selection.
    /// </summary>
    public void AddToSelectedFleets(Fleet f, AdditionType type)
    {
        // Add and Single keep the list free of duplicates; any other AdditionType value leaves the
        // selection unchanged.
        if (type == AdditionType.Add || type == AdditionType.Single)
        {
            if (!this.SelectedFleets.Contains(f))
            {
                this.SelectedFleets.Add(f);
            }
        }
        else if (type == AdditionType.NewList || type == AdditionType.Completely)
        {
            this.SelectedFleets.Clear();
            this.SelectedFleets.Add(f);
        }
    }

    public void AddToSelectedForces(Force f, AdditionType type)
    {
        // AddTopply toggles, adding f when it is absent and removing it when present, while Add
        // only ever adds. NewList replaces the list, and every other type, including Single and
        // Completely, does nothing here.
        if (type == AdditionType.Add || type == AdditionType.AddTopply)
        {
            if (!this.SelectedForces.Contains(f))
            {
                this.SelectedForces.Add(f);
            }
            else if (type == AdditionType.AddTopply)
            {
                this.SelectedForces.Remove(f);
            }
        }
        else if (type == AdditionType.NewList)
        {
            this.SelectedForces.Clear();
            this.SelectedForces.Add(f);
        }
    }

    public Fleet GetFirstSelectedFleet()
    {
        Fleet result;
        // Returns null for an empty selection, so callers must check for null.
        if (this.SelectedFleets.Count > 0)
        {
            result = this.SelectedFleets[0];
        }
        else
        {
            result = null;
        }
        return result;
    }

    public int SelectedFleetCount()
    {
        return this.SelectedFleets.Count;
    }

    public int SelectedForceCount()
    {
        return this.SelectedForces.Count;
    }

    /// <summary>
    /// Copies the items into the existing AllFleets list, so later changes to the passed list do
    /// not change AllFleets.
    /// </summary>
    public void CreateAllFleetsFromList(List<Fleet> fleets)
    {
        this.AllFleets.Clear();
        using (List<Fleet>.Enumerator enumerator = fleets.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Fleet fleet = enumerator.Current;
                this.AllFleets.Add(fleet);
            }
        }
    }

    /// <summary>
    /// Replaces AllForces with the forces of a single fleet; forces of other fleets are no longer
    /// listed.
    /// </summary>
    public void CreateAllForcesFromFleet(Fleet fleet)
    {
        this.AllForces.Clear();
        using (List<Force>.Enumerator enumerator = fleet.forces.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Force force = enumerator.Current;
                this.AllForces.Add(force);
            }
        }
    }

    public bool IsForceBeingTargettedBySelectedForces(Force f)
    {
        bool result;
        // Forces of the player's own team and forces whose C is null never count as targeted.
        // Otherwise the result is true as soon as one selected force targets f, and false for an
        // empty selection.
        if (f.FactionId == GAME_STATE.MyTeam)
        {
            result = false;
        }
        else if (f.C == null)
        {
            result = false;
        }
        else
        {
            bool targetsF = false;
            foreach (Force force in this.SelectedForces)
            {
                targetsF = force.AreYouTargettingThisForce(f);
                if (targetsF)
                {
                    break;
                }
            }
            result = targetsF;
        }
        return result;
    }

    public void Sanitise()
    {
        // Drops null or Deleted entries from both selections; the hover targets are not touched.
        this.SelectedFleets.RemoveAll((Fleet t) => t == null || t.Deleted);
        this.SelectedForces.RemoveAll((Force t) => t == null || t.Deleted);
    }

    /// <summary>
    /// First switches FFSelection.data to fleet view, wiping its selected forces. Clicking the only
    /// selected fleet deselects it. Clicking a selected fleet among several removes it with Shift,
    /// or otherwise makes it the only selection. An unselected fleet is added with Shift or
    /// replaces the selection without it.
    /// </summary>
    public void FleetClickedMasterLogic(Fleet F)
    {
        FFSelection.data.ChangeView(enumForceFleetView.fleet, ViewChange.WipeOldCategory);
        if (this.SelectedFleets.Contains(F) && this.SelectedFleetCount() == 1)
        {
            this.SelectedFleets.Clear();
        }
        else if (this.SelectedFleets.Contains(F))
        {
            if (OptionsListener.ShiftHeld)
            {
                this.SelectedFleets.Remove(F);
            }
            else
            {
                this.SelectedFleets.Clear();
                this.SelectedFleets.Add(F);
                // The voice line is chosen from one travel restriction that ForceHelper picks out
                // of the restrictions of all the fleet's forces.
                AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction((from t in F.forces
                                                                            select t.TravelRestrictions).ToList<ForceTravelRestrictions>()), "Listening");
            }
        }
        else
        {
            this.AddToSelectedFleets(F, (!OptionsListener.ShiftHeld) ? AdditionType.NewList : AdditionType.Add);
            AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction((from t in F.forces
                                                                        select t.TravelRestrictions).ToList<ForceTravelRestrictions>()), "Listening");
        }
    }

    /// <summary>
    /// Same rules as FleetClickedMasterLogic, but for forces on this instance. With Shift held, an
    /// unselected force goes through AddTopply, which adds it because it is absent.
    /// </summary>
    public void ForceClickedMasterLogic(Force f)
    {
        this.ChangeView(enumForceFleetView.force, ViewChange.WipeOldCategory);
        if (this.SelectedForces.Contains(f) && this.SelectedForceCount() == 1)
        {
            this.SelectedForces.Clear();
        }
        else if (this.SelectedForces.Contains(f))
        {
            if (OptionsListener.ShiftHeld)
            {
                this.SelectedForces.Remove(f);
            }
            else
            {
                this.SelectedForces.Clear();
                this.SelectedForces.Add(f);
                AiSoundPlayer.PlayAiVoice(f.TravelRestrictions, "Listening");
            }
        }
        else
        {
            this.AddToSelectedForces(f, (!OptionsListener.ShiftHeld) ? AdditionType.NewList : AdditionType.AddTopply);
            AiSoundPlayer.PlayAiVoice(f.TravelRestrictions, "Listening");
        }
    }
}
