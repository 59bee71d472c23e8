/*
 * Provides the base for a controller button that is drawn and moved through a carried sub-object.
 * Init must run first. It stores the controller, sub-object, id, name, shape and action, combines
 * the shape's mesh into one chunk assigned to the sub-object's MeshFilter, and derives the press
 * depth from that mesh. The normal and highlighted colours are kept together, and the highlight
 * flag picks which one recolours the mesh. Execute runs the action and starts a press animation.
 * That animation registers Animate on the construct's fixed-update scheduler, pushes the
 * sub-object along local z and back over two half-durations, then unregisters itself through
 * StopAnimation.
 */
using System;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity.MeshMaking;

public abstract class ButtonsControllerButton<TButton> : IButtonControllerButton<TButton>, IIButtonControllerButton
    where TButton : IButtonControllerButton<TButton>, new()
{
    #region Common properties
    public virtual string Name => _defaultName;
    public virtual bool IsConfigured => true;

    protected bool _isEnabled = true;
    public bool IsEnabled => _isEnabled;

    protected bool _isHighlighted = false;
    public bool IsHighlighted
    {
        get { return _isHighlighted; }
        set
        {
            // The mesh is recoloured only on an actual change, so repeated sets of the same value
            // cost nothing.
            if (value != _isHighlighted)
            {
                _isHighlighted = value;
                UpdateColor();
            }
        }
    }

    protected Vector3 _initialLocalPosition = Vector3.zero;
    public virtual Vector3 InitialLocalPosition => _initialLocalPosition;

    private ICarriedObjectReference _theSubObject = null;
    public ICarriedObjectReference TheSubObject => _theSubObject;

    protected IButtonsController _buttonsController = null;

    protected int _Id = -1;
    public int Id => _Id;
    #endregion
    #region Common management methods

    protected string _defaultName = string.Empty;
    protected Action _actionToExecute = null;
    protected SafeMeshChunk _combinedMesh = new SafeMeshChunk();
    protected ButtonShape _currentShape = null;

    protected Color _normalColor = Color.white;
    protected Color _highlightedColor = Color.white;

    public virtual void Init(ICarriedObjectReference initSubObject, int id, IButtonsController buttonsController,
        string defaultName, ButtonShape correspondingShape, Action actionToExecute)
    {
        _buttonsController = buttonsController;

        _theSubObject = initSubObject;

        _Id = id;
        _defaultName = defaultName;
        // This reads TheSubObject, so it relies on the assignment above having run first.
        _initialLocalPosition = TheSubObject.SafeLocalPosition;

        _currentShape = correspondingShape;
        _actionToExecute = actionToExecute;

        MeshCombiner.Combine(_combinedMesh, _currentShape.MeshToCombine);
        TheSubObject.ObjectItself.GetComponent<MeshFilter>().mesh = _combinedMesh.GetMesh();

        // The press travels 85% of the mesh's z extent; a mesh 0.2 deep is pushed in by 0.17.
        _animationDepth = _combinedMesh.GetMesh().bounds.size.z * 0.85f;

        // Going through SetNewColor fills both colour fields and recolours the fresh mesh in one
        // step.
        SetNewColor(Color.clear);
    }

    public virtual void Clean()
    {
        _combinedMesh.Destroy();
        // Clean is the last call on a button, since the colour and shape members still use
        // _combinedMesh.
        _combinedMesh = null;
    }

    public void Enable()
    {
        _isEnabled = true;
        TheSubObject.SetActive(true);
    }

    public void Disable()
    {
        _isEnabled = false;
        TheSubObject.SetActive(false);
    }

    public bool SetNewShape(ButtonShape newShape)
    {
        // A null or unchanged shape returns false and leaves the mesh untouched.
        if (newShape != null && newShape != _currentShape)
        {
            _currentShape = newShape;
            MeshCombiner.Combine(_combinedMesh, newShape.MeshToCombine);
            UpdateColor();

            return true;
        }

        return false;
    }

    public void SetNewColor(Color newColor)
    {
        _normalColor = Colors.CleanUpColorBeforePassingOut(newColor);
        // The highlighted colour is the same colour passed with the emissive shader flag.
        _highlightedColor = Colors.CleanUpColorBeforePassingOut(newColor, 0, ShaderFlagHelper.Convert(ShaderFlagCollection.emissive, true));

        UpdateColor();
    }

    public virtual void UpdateColor()
    {
        if (_isHighlighted)
            _combinedMesh.Recolor(_highlightedColor);
        else
            _combinedMesh.Recolor(_normalColor);
    }

    public virtual void Execute()
    {
        if (_actionToExecute != null)
        {
            _actionToExecute();
            // The press animation plays only when an action exists; a button without one just logs
            // a warning.
            StartAnimation();
        }
        else
            AdvLogger.LogWarning("No action for button '" + Name + "' of type '" + GetType().Name + "'", LogOptions._AlertDevInGame);
    }

    public Color Color => _normalColor;
    #endregion
    #region Animation section

    protected float _animationDepth = 0f;
    protected float _animationHalfDuration = 0.1f;

    protected bool _animationPressing = false;
    protected float _animationStartTime = 0f;

    public virtual void StartAnimation()
    {
        // Snapping back to rest first means a press restarted mid-animation begins from the
        // initial position.
        TheSubObject.SetLocalPosition(InitialLocalPosition);

        _animationPressing = true;
        _animationStartTime = GameTimer.Instance.TimeCache;
        _buttonsController.MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(Animate);
    }

    public virtual void StopAnimation()
    {
        TheSubObject.SetLocalPosition(InitialLocalPosition);

        _animationPressing = false;
        // The negative start time is the idle marker that makes Animate return early.
        _animationStartTime = -1f;
        _buttonsController.MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(Animate);
    }

    protected virtual void Animate(ITimeStep dt)
    {
        // This is a guard for calls that arrive after the animation has been stopped.
        if (_animationStartTime < 0f) return;

        float animDuration = GameTimer.Instance.TimeCache - _animationStartTime;

        // Once one half-duration has passed, the animation switches from pushing in to returning.
        if (animDuration > _animationHalfDuration)
            _animationPressing = false;

        if (_animationPressing)
        {
            TheSubObject.SetLocalPosition(InitialLocalPosition
                + new Vector3(0f, 0f, Mathf.SmoothStep(0f, _animationDepth, animDuration / _animationHalfDuration)));
        }
        else
        {
            // With a half-duration of 0.1 and 0.15 elapsed, this leaves 0.05, so the interpolation
            // is at 0.5 and the button is halfway back. At 0.2 or later, StopAnimation ends the
            // animation.
            animDuration -= _animationHalfDuration;

            if (animDuration < _animationHalfDuration)
                TheSubObject.SetLocalPosition(InitialLocalPosition
                    + new Vector3(0f, 0f, Mathf.SmoothStep(_animationDepth, 0f, animDuration / _animationHalfDuration)));
            else
                StopAnimation();
        }
    }
    #endregion
}
