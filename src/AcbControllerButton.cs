/*
 * A button holds a keyword and a list of the construct's ACBs whose names contain that keyword.
 * Pressing it executes each listed ACB in turn. Its settings live in a data package owned by the
 * parent controller and picked by the button's id. Change actions on that package keep the shape,
 * colour, match list and enabled state in step with edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

/// <summary>
/// The button which the ACB Controller uses. It contains an ACB name keyword which tells it which other Action Control Blocks it is to execute when it is pressed.
/// </summary>
public class AcbControllerButton : ButtonsControllerButton<AcbControllerButton>
{
    public override string Name
    {
        get { return Data.Name; }
    }

    public override bool IsConfigured
    {
        get { return !string.IsNullOrEmpty(Data.KeyWord); }
    }

    public int NbACBsToExecute
    {
        get { return _allAcbsToExecute.Count; }
    }

    protected List<ControlBlock> _allAcbsToExecute = new List<ControlBlock>();

    protected BlockStore<ControlBlock> _allACBs = null;

    public AcbControllerButtonData Data = null;

    public override void Init(ICarriedObjectReference initSubObject, int id, IButtonsController buttonsController, string defaultName, ButtonShape correspondingShape, Action actionToExecute)
    {
        // ReallyExecute is handed to the base in place of the given action, so a press runs this
        // button's match list.
        base.Init(initSubObject, id, buttonsController, defaultName, correspondingShape, ReallyExecute);
        var parent = _buttonsController as AcbController;
        // Ids run from 0 upward in creation order, so a stored package at the same index is reused
        // and a missing one is created. With 2 stored packages, button 2 gets a new one.
        if (parent.Buttons.Packages.Count <= Id)
        {
            Data = parent.Buttons.NewPackage(new AcbControllerButtonData());
        }
        else
        {
            Data = parent.Buttons.Packages[Id];

        }
        // UpdateKeyword scans this store, so it is assigned before the keyword change action is
        // registered.
        _allACBs = ((IBlock)_buttonsController).MainConstruct.iBlockTypeStorage.AcbStore;

        Data.ShapeId.SetChangeAction(UpdateShapeId, true);
        Data.Color.SetChangeAction(new Action<Color, Color, ChangeFunctionCallType>(UpdateColor), true);
        Data.KeyWord.SetChangeAction(UpdateKeyword, true);
        Data.Name.SetChangeAction(UpdateName, true);

        if (_currentShape != null) Data.ShapeId.Us = _currentShape.Id;
    }

    protected virtual void UpdateShapeId(int newShapeId, int oldShapeId, ChangeFunctionCallType type)
    {
        SetNewShape(ButtonShape.GetShape(newShapeId));
    }

    protected virtual void UpdateColor(Color newColor, Color oldColor, ChangeFunctionCallType type)
    {
        SetNewColor(Data.Color);
    }

    protected virtual void UpdateKeyword(string newKeyWord, string oldKeyWord, ChangeFunctionCallType type)
    {
        // The list is rebuilt from scratch on each keyword change. The button is enabled only when
        // the keyword is non-empty.
        _allAcbsToExecute.Clear();

        foreach (var controlBlock in _allACBs.Blocks)
        {
            if (IsAcbValid(controlBlock)) _allAcbsToExecute.Add(controlBlock);
        }

        if (IsConfigured) Enable();
        else Disable();
    }

    protected virtual void UpdateName(string newName, string oldName, ChangeFunctionCallType type)
    {
        // Only a change away from the placeholder name reacts here, and the name is then replaced
        // with the default name given at Init.
        if (type == ChangeFunctionCallType.Change && oldName == AcbControllerButtonData.UNINITIALIZED_BUTTON_NAME)
            Data.Name.Us = _defaultName;
    }

    protected virtual bool IsAcbValid(ControlBlock theAcbToCheck)
    {
        return theAcbToCheck.IdSet.Name.Us.Contains(Data.KeyWord);
    }

    public void AddACB(ControlBlock acbToAdd)
    {
        // Adds an ACB that joins later. The duplicate check keeps one entry per ACB even if the
        // same block is added twice.
        if (!_allAcbsToExecute.Contains(acbToAdd) && IsAcbValid(acbToAdd)) _allAcbsToExecute.Add(acbToAdd);
    }

    public void RemoveACB(ControlBlock acbToRemove)
    {
        _allAcbsToExecute.Remove(acbToRemove);
    }

    protected virtual void ReallyExecute()
    {
        foreach (var controlBlock in _allAcbsToExecute)
        {
            controlBlock.Execute();
        }
    }
}
