// Replacement for the framework's ButtonShape, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Modding;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// The shape of a controller button: the mesh of the object definition it was made from, to be
	/// combined into the button's mesh. Shapes are numbered in the order they are first asked for,
	/// and each one is offered in the shape drop-down menus.
	/// </summary>
	public class ButtonShape
	{
		private static readonly List<ButtonShape> _shapes = new List<ButtonShape>();

		public static readonly List<DropDownMenuAltItem<int>> AllButtonShapesItems = new List<DropDownMenuAltItem<int>>();

		private ButtonShape(int id, ObjectDefinition definition)
		{
			Id = id;
			Definition = definition;
			MeshToCombine = new List<CombinerInstance>();
			bool found;
			MeshDefinition meshDefinition = Configured.i == null ? null : Configured.i.Meshes.Find(definition.MeshReference, out found);
			if (meshDefinition != null && meshDefinition.SafeMesh != null)
			{
				MeshToCombine.Add(new CombinerInstance(meshDefinition.SafeMesh, Matrix4x4.identity));
			}
		}

		public int Id { get; private set; }

		public ObjectDefinition Definition { get; private set; }

		public List<CombinerInstance> MeshToCombine { get; private set; }

		/// <summary>
		/// Readies the shape list. Shapes already known keep their numbers, since buttons store
		/// them; only a reset forgets them.
		/// </summary>
		public static void Init(bool reset = false)
		{
			if (!reset)
			{
				return;
			}
			_shapes.Clear();
			AllButtonShapesItems.Clear();
		}

		/// <summary>
		/// The shape made from an object definition, registered the first time it is asked for.
		/// </summary>
		public static ButtonShape GetShape(ObjectDefinition definition)
		{
			if (definition == null)
			{
				return null;
			}
			foreach (ButtonShape shape in _shapes)
			{
				if (ReferenceEquals(shape.Definition, definition))
				{
					return shape;
				}
			}
			ButtonShape added = new ButtonShape(_shapes.Count, definition);
			_shapes.Add(added);
			string name = definition.ComponentId == null ? "Shape " + added.Id : definition.ComponentId.Name;
			AllButtonShapesItems.Add(new DropDownMenuAltItem<int> { Name = name, ToolTip = name, ObjectForAction = added.Id });
			return added;
		}

		/// <summary>
		/// The shape with a number, or null when there is none.
		/// </summary>
		public static ButtonShape GetShape(int id)
		{
			if (id < 0 || id >= _shapes.Count)
			{
				return null;
			}
			return _shapes[id];
		}
	}
}
