/*
 * Turns a block's sub-objects into buttons and routes the player's interaction with them. Init
 * runs at the final initialisation stage and creates one button per sub-object whose description
 * carries the Button tag. Each tooltip pass finds the enabled button nearest the camera's view
 * line, stores it and highlights it. Secondary presses that button if it is configured and the
 * player is outside build mode, and otherwise opens the subclass's UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui.Tips;
using SeltaVel.Modding.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Intersections;
using SeltaVel.Ui.Consoles;


/// <summary>
/// Base class for blocks that have buttons (such as the ACB controller). This manages the different buttons currently attached to the construct and their states
/// </summary>
public abstract class ButtonsController<TButton> : Block, IButtonsController where TButton : IButtonControllerButton<TButton>, new()
{
	protected const string BUTTON_NAME_TAG = "Button";

	protected const string BUTTON_COLOR_TAG = "ColorARGB";

    public static ILocFile _locFile;

    static ButtonsController()
    {
        _locFile = Loc.GetFile("Blocks_ButtonsController");
    }

    /// <summary>
    /// The total number of buttons
    /// </summary>
    public int NbButtons
    {
        get { return _allButtons.Count; }
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        Init();
    }

	protected virtual void Init()
	{
		// Shapes are looked up for each button below, so the shape table is set up first.
		ButtonShape.Init();
		for (int i = 0; i < item.SubObjects.SubObjectCount; i++)
		{
			var subObjectReference = item.SubObjects.SubObjects[i];
		    bool assetExists;
		    var objectDefinition = Configured.i.Objects.Find(subObjectReference.ObjectReference.Reference, out assetExists);

            // A sub-object whose asset cannot be found, or whose description lacks the Button tag,
            // makes no button.
            if (!assetExists)
            {
                continue;
            }

            string buttonName;
		    if (Strings.ExtractData(objectDefinition.Description.ToString(), out buttonName, BUTTON_NAME_TAG))
		    {
                // An empty tag value gets a numbered name from the current button count, so the
                // third button is named "Button 2".
                if (string.IsNullOrEmpty(buttonName))
                    buttonName = _locFile.Format("String_Count", "Button {0}", _allButtons.Count.ToString());
                ICarriedObjectReference carried = this.CarryThisWithUs(i);

                var shape = ButtonShape.GetShape(objectDefinition);

				// The id is the count before adding, so ids stay contiguous even when sub-objects
				// are skipped, while CarryThisWithUs uses the sub-object index. Sub-objects 0
				// (untagged), 1 and 2 give buttons 0 and 1, which carry sub-objects 1 and 2.
				TButton oneButton = new TButton();
			    oneButton.Init(carried, _allButtons.Count, this, buttonName, shape, GetActionToExecute(_allButtons.Count, buttonName));

		        carried.SetName(buttonName);

				// This runs after the button's Init. A colour is applied only when the ColorARGB
				// tag holds text that Unity can parse; otherwise the button keeps its colour.
				ConfigureColor(oneButton, objectDefinition.Description.ToString());
				
				_allButtons.Add(oneButton);
		    }
		}
	}

	public void ConfigureColor(TButton button, string description)
	{
		string buttonColor;
		if (Strings.ExtractData(description, out buttonColor, BUTTON_COLOR_TAG))
		{
			Color matColor;
			// html color = #RRGGBBAA, hex string must not have the '#'
			if (ColorUtility.TryParseHtmlString(buttonColor, out matColor))
				button.SetNewColor(matColor);
		}
	}
	
	protected virtual Action GetActionToExecute(int buttonId, string buttonName)
	{
		// Subclasses may supply an action per button; the default passes null to each button's
		// Init.
		return null;
	}

	public TButton GetButton(int buttonId)
	{
		return _allButtons[buttonId];
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			foreach (var button in _allButtons)
			{
				IIButtonControllerButton targetControllerButton = button as IIButtonControllerButton;
                targetControllerButton.Clean();
			}
		}
	}

	public override void Secondary(Transform T)
	{
	    // _closestButton is the one left by the latest AppendToolTip, so a press goes to the
	    // button that was highlighted.
	    if (!IsInBuildMode && _closestButton != null && _closestButton.IsConfigured)
		{
            _closestButton.Execute();
		}
		else
		{
			DisplayUI();
		}
		base.Secondary(T);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);

		// This is cleared first so that with no buttons, or in build mode, no stale button is
		// pressed or highlighted.
		_closestButton = null;

		if (_allButtons.Count == 0)
		{
			tip.Add(Position.Right, _locFile.Get("Tip_FixedIn","This block has no button defined, it can be fixed in the modding UI"));
			return;
		}

		if (!IsInBuildMode && ConstructExists)
		{
			float closestDistance = Single.MaxValue;
			_closestButton = null;
			int nbButtonsConfigured = 0;
			for (int i = 0; i < _allButtons.Count; i++)
			{
				IIButtonControllerButton CurrentButton = _allButtons[i] as IIButtonControllerButton;
				if (!CurrentButton.IsEnabled) continue;

				// The distance runs from the button's world position to the line through the
				// camera position and a point 100 units along its forward vector. Every enabled
				// button competes, whether configured or not.
				var distance = PointLineIntersections.DistancePointLine(LocalPointToGlobalPoint(CurrentButton.InitialLocalPosition), Camera.main.transform.position, Camera.main.transform.position + 100.0f * Camera.main.transform.forward);
				if (distance < closestDistance)
				{
					_closestButton = CurrentButton;
					closestDistance = distance;
				}

				if (CurrentButton.IsConfigured)
				{
					nbButtonsConfigured++;
				}
			}

			if (_closestButton == null)
			{
				tip.Add(Position.Right, _locFile.Get("Tip_NoActiveButtons","No active buttons!"));
			}
			else if (_closestButton.IsConfigured)
			{
				tip.Add(Position.Right, _locFile.Format("Tip_PressQ","Press 'Q' to press button '{0}'",Strings.ColorThisString(_closestButton.Name, _closestButton.Color)));

				tip.Add(Position.Bottom, _locFile.Format("Tip_EnterBuildModeInOrder", "Enter build mode in order to configure the {0}", item.DisplayName.ToString()));
			}
			else
			{
				tip.Add(Position.Right, _locFile.Format("Tip_ButtonNotConfigured","Button '{0}' not configured!",_closestButton.Name));
			}

		}

		// This is the negation of the press condition in Secondary, so the configure hint appears
		// exactly when Secondary would open the UI.
		if (!(!IsInBuildMode && _closestButton != null && _closestButton.IsConfigured))
		{
			tip.Add(Position.Bottom, _locFile.Format("Tip_PressQToConfigure","Press 'Q' to configure the {0}",item.DisplayName.ToString()));
		}

		for (int i = 0; i < _allButtons.Count; i++)
		{
			var allButton = _allButtons[i] as IIButtonControllerButton;
			// Only the chosen button stays highlighted; when no button was found, every highlight
			// is cleared.
			allButton.IsHighlighted = (allButton == _closestButton);
		}
	}

	public override void UnSelected()
	{
		for (int i = 0; i < _allButtons.Count; i++)
		{
			IIButtonControllerButton allButton = _allButtons[i] as IIButtonControllerButton;
			allButton.IsHighlighted = false;
		}
	}

	protected abstract void DisplayUI();
	
	protected List<TButton> _allButtons = new List<TButton>();
	protected IIButtonControllerButton _closestButton = null;
}
