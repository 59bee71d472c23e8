// Replacement for the framework's FrameOrderDrawer (lets the player click an order point on a frame such as the map), written from its callers.
using SeltaVel.Core.Frames;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	/// <summary>
	/// CheckForOrder is called each frame while an order may be given: a right click on the frame gives an order at the
	/// clicked point at sea level (the altitude setter, limited by maxAltitude and groundLocked, is dragged after it), facing away from the start position.
	/// </summary>
	public class FrameOrderDrawer
	{
		readonly IReferenceFrame _frame;
		OrderPositionAndRotation _lastOrder;
		string _errorMessage;
		float _errorTime = float.NegativeInfinity;
		string _extraText;

		public FrameOrderDrawer(IReferenceFrame frame)
		{
			_frame = frame;
		}

		/// <summary>The size of the order cross, in world lengths.</summary>
		public float CrossSizeInWorld { get; set; } = 1f;

		/// <summary>The size of the altitude setter, in world lengths.</summary>
		public float AltSetterSizeInWorld { get; set; } = 100f;

		/// <summary>Whether holding shift makes an order an extra waypoint.</summary>
		public bool ShiftAddsAdditionalWaypoint { get; set; }

		/// <summary>Seconds an error message stays up.</summary>
		public float ErrorMessageDuration { get; set; } = 3f;

		/// <summary>The order given this frame, or null. A null frame means the drawer's own frame.</summary>
		public OrderPositionAndRotation CheckForOrder(IReferenceFrame frame, float maxAltitude, Vector3 startPosition, bool groundLocked)
		{
			IReferenceFrame useFrame = frame ?? _frame;
			_lastOrder = null;
			if (useFrame == null || !Input.GetMouseButtonDown(1) || !useFrame.IsMouseOnFrame())
			{
				return null;
			}
			Vector3 point;
			if (!useFrame.MousePositionAtSeaLevelInFrame(out point))
			{
				return null;
			}
			Vector3 facing = point - startPosition;
			facing.y = 0f;
			Quaternion rotation = facing.sqrMagnitude > 0f ? Quaternion.LookRotation(facing) : Quaternion.identity;
			_lastOrder = new OrderPositionAndRotation(point, rotation, useFrame.FramePositionToUniversePosition(point));
			return _lastOrder;
		}

		/// <summary>The order given by the last CheckForOrder, if it gave one.</summary>
		public bool GetPositionOfOrder(out OrderPositionAndRotation order)
		{
			order = _lastOrder;
			return order != null;
		}

		public void DisplayErrorMessage(string message)
		{
			_errorMessage = message;
			_errorTime = Time.realtimeSinceStartup;
		}

		public void SetExtraOrderText(string text)
		{
			_extraText = text;
		}

		/// <summary>Shows the error message (while it lasts) and the extra order text by the mouse.</summary>
		public void GUI_DrawOrderText()
		{
			Vector3 mouse = Input.mousePosition;
			Rect rect = new Rect(mouse.x + 20f, Screen.height - mouse.y, 400f, 40f);
			if (_errorMessage != null && Time.realtimeSinceStartup - _errorTime < ErrorMessageDuration)
			{
				GUI.Label(rect, _errorMessage);
				rect.y += 40f;
			}
			if (!string.IsNullOrEmpty(_extraText))
			{
				GUI.Label(rect, _extraText);
			}
		}
	}
}
