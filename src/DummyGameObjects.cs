/*
 * Implements the construct game object interfaces without Unity components and keeps pose in plain
 * fields, so it can be read and set without a scene. A sub-construct attaches through ParentUp,
 * which records a local position and rotation and adds the sub-construct to the parent's Children
 * list. Its global position and rotation are then recomputed from the parent's main-thread pose on
 * every access. DestroyYourself clears children and references at each level of the class chain.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Constants;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.iGameObjects.ThreadAccessors;
using SeltaVel.Ui.Special.Overlays;
using Console = SeltaVel.Ui.Special.Overlays.Console;

public class DummyAllConstructGameObject : DummyThreadedGameObject, IAllConstructGameObject
{
	public AllConstruct AllConstruct{ get; set; }
	
	public List<DummySubConstructGameObject> Children{ get; } = new List<DummySubConstructGameObject>();
	
	/// <summary>
	/// No components exist here, so both component calls only write a console message and return
	/// null.
	/// </summary>
	public T GetComponent<T>() where T : UnityEngine.Component
	{
		Console.WriteToConsole("Tried to get component " + typeof(T) + " but cannot so returning null" );
		return default(T);
	}
	
	public T AddComponent<T>() where T : UnityEngine.Component
	{
		Console.WriteToConsole("Tried to make component " + typeof(T) + " but cannot so returning null" );
		return default(T);
	}
	
	/// <summary>
	/// Only the sub-construct override attaches anything; calling this on any other dummy throws.
	/// </summary>
	public virtual void ParentUp(IAllConstructGameObject parent, UnityEngine.Vector3 localPos, UnityEngine.Quaternion localRot)
	{
		throw new Exception("Should not be called here- only called on DummySubConstructDamageObject");
	}
	
	public UnityEngine.Transform SubconstructableParent{ get; private set; }
	
	/// <summary>
	/// Rebuilds the rotation from the y Euler angle alone, dropping pitch and roll. On a
	/// sub-construct this goes through the THE_ROTATION setter, so the result is stored relative to
	/// the parent.
	/// </summary>
	public void LeaveJustYaw()
	{
		var temp = THE_ROTATION.SafeEulerAngles();
		THE_ROTATION = QuaternionExtensions.Euler(0f, temp.y, 0f);
	}
	
	/// <summary>
	/// Explicit interface implementation that forwards to the base class method of the same name.
	/// </summary>
	UnityEngine.Quaternion IAllConstructGameObject.SafeGlobalRotationToLocalRotation(UnityEngine.Quaternion global)
	{
		return base.SafeGlobalRotationToLocalRotation(global);
	}
	
	public override void DestroyYourself()
	{
		base.DestroyYourself();
		
		Children.Clear();
		AllConstruct = null;
		SubconstructableParent = null;
	}
}

public class DummyMainConstructGameObject : DummyAllConstructGameObject, IMainConstructGameObject
{
	public MainConstruct MainConstruct{ get; set; }
	
	public override void DestroyYourself()
	{
		base.DestroyYourself();
		MainConstruct = null;
	}
	
	UnityEngine.Quaternion IAllConstructGameObject.SafeGlobalRotationToLocalRotation(UnityEngine.Quaternion global)
	{
		return base.SafeGlobalRotationToLocalRotation(global);
	}
}

public class DummyStructureGameObject : DummyMainConstructGameObject
{

}

public class DummyFortressGameObject : DummyMainConstructGameObject
{

}

public class DummyVehicleGameObject : DummyMainConstructGameObject
{

}

public class DummySubConstructGameObject : DummyAllConstructGameObject
{
	public UnityEngine.Vector3 THE_LOCAL_POSITION;
	public UnityEngine.Quaternion THE_LOCAL_ROTATION;
	
	public IThreadedGameObject Parent;
	
	/// <summary>
	/// The parent must be a DummyAllConstructGameObject, because it is cast to one to reach
	/// Children.
	/// </summary>
	public override void ParentUp(IAllConstructGameObject parent, UnityEngine.Vector3 localPos, UnityEngine.Quaternion localRot)
	{
		Parent = parent;
		THE_LOCAL_POSITION = localPos;
		THE_LOCAL_ROTATION = localRot;
		(parent as DummyAllConstructGameObject).Children.Add(this);
	}
	
	/// <summary>
	/// Requires ParentUp to have set Parent first. The getter and setter convert between the stored
	/// local rotation and global space using the parent's main-thread rotation.
	/// </summary>
	public override UnityEngine.Quaternion THE_ROTATION
	{
		get
		{
			return Transforms.LocalRotationToGlobalRotation(THE_LOCAL_ROTATION, Parent.MainThreadRotation);
		}
		set
		{
			THE_LOCAL_ROTATION = Transforms.GlobalRotationToLocalRotation(value, Parent.MainThreadRotation);
		}
	}
	
	public override UnityEngine.Vector3 THE_POSITION
	{
		get
		{
			return Transforms.LocalToGlobal(THE_LOCAL_POSITION, Parent.MainThreadPosition, Parent.MainThreadRotation);
		}
		set
		{
			THE_LOCAL_POSITION = Transforms.GlobalToLocal(value, Parent.MainThreadPosition, Parent.MainThreadRotation);
		}
	}
	
	/// <summary>
	/// All four local pose properties read and write the same two fields, so the Safe and
	/// MainThread views never differ here.
	/// </summary>
	public override UnityEngine.Vector3 SafeLocalPosition
	{
		get => THE_LOCAL_POSITION;
		set => THE_LOCAL_POSITION = value;
	}
	public override UnityEngine.Vector3 MainThreadLocalPosition
	{
		get => THE_LOCAL_POSITION;
		set => THE_LOCAL_POSITION = value;
	}
	public override UnityEngine.Quaternion SafeLocalRotation
	{
		get => THE_LOCAL_ROTATION;
		set => THE_LOCAL_ROTATION = value;
	}
	public override UnityEngine.Quaternion MainThreadLocalRotation
	{
		get => THE_LOCAL_ROTATION;
		set => THE_LOCAL_ROTATION = value;
	}
}
