/*
 * Builds and draws a tree of GUI buttons that fans out around a screen point. Each node hangs up
 * to four diagonal children (Right, Down, Left, Up) and, on large nodes, two horizontal extras.
 * Fixed nodes are anchored to screen fractions. A node without an Action is a branch that toggles
 * open. A node with one is a leaf that runs the Action, optionally after extra confirming clicks.
 * AddSubNode fills free slots automatically and spills into chained "more..." nodes when a node is
 * full. The static level counters are shared by every node and must be reset by the caller before
 * each draw.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.UiSounds;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.InteractiveOverlay
{
	[Serializable]
	public class OverlayNode
	{
		public enum NodePosition
		{
			None,
			Left,
			Right,
			Up,
			Down
		}

		/// <summary>
		/// Counts confirming clicks made so far on a leaf node. It returns to zero once the Action
		/// runs.
		/// </summary>
		private int _clickCount;

		public string Description { get; set; }

		public Func<string> FnDescription { get; set; }

		public NodePosition OurNodePosition = NodePosition.None;

		public bool Open { get; set; }

		public Action Action { get; set; }

		/// <summary>
		/// A child whose IsOk returns false is skipped when its parent draws.
		/// </summary>
		public Func<bool> IsOk { get; set; }

		public Func<bool> IsHighlighted { get; set; }

		public int ConfirmClicks { get; set; }

		public List<OverlayNode> FixedNodes = new List<OverlayNode>();

		/// <summary>
		/// The position is a fraction of the screen size, with y measured up from the bottom edge.
		/// The value (-1,-1) means it has not been set.
		/// </summary>
		public Vector2 FixedRelativePosition = new Vector2(-1f, -1f);

		public OverlayNode Left { get; set; }

		public OverlayNode Right { get; set; }

		public OverlayNode Up { get; set; }

		public OverlayNode Down { get; set; }

		public OverlayNode DirectLeft { get; set; }

		public OverlayNode DirectRight { get; set; }

		/// <summary>
		/// A node with no Action is a branch: clicking it toggles Open instead of running anything.
		/// </summary>
		public bool IsNode => Action == null;

		public bool LargeNode { get; set; }

		public bool ExtraNode { get; set; }

		/// <summary>
		/// This lets the GUI move on to a new node when IsOk turns false.
		/// </summary>
		public Func<OverlayNode> GetReplacement { get; set; }

		public OverlayNode AddFixedNode(OverlayNode node, float xRelative, float yRelative)
		{
			FixedNodes.Add(node);
			node.FixedRelativePosition = new Vector2(xRelative, yRelative);
			return node;
		}

		/// <summary>
		/// The construct or force this tree was built for. InUseAcquireTarget compares against it
		/// to avoid rebuilding the tree for the same target.
		/// </summary>
		public IMainConstructBlock C = null;

		public Func<Vector3> GetFocusPosition { get; set; }

		public Force f = null;

		/// <summary>
		/// A random tag put in the button's tooltip, so hovering can be detected by comparing it
		/// with GUI.tooltip.
		/// </summary>
		public int ToolTipIdentifier = 0;

		/// <summary>
		/// Once set, every later AddSubNode call is forwarded to this "more..." node.
		/// </summary>
		public OverlayNode NodePushingTo = null;

		public OverlayNode()
		{
			Left = null;
			Right = null;
			Up = null;
			Down = null;
			Description = "";
			Open = false;
			Action = null;
			IsOk = () => true;
			IsHighlighted = () => false;
			FnDescription = null;
			GetFocusPosition = () => Vector3.zero;
			GetReplacement = () => null;
			ToolTipIdentifier = UnityEngine.Random.Range(1, 100000);
		}

		/// <summary>
		/// level is the current draw depth. maxlevelcalc collects the deepest level reached on this
		/// frame, and maxlevel holds the previous frame's value.
		/// </summary>
		public static int level = 0;

		public static int maxlevel = 0;

		public static int maxlevelcalc = 0;

		private float _halfWidth = 50f;

		/// <summary>
		/// Draws only this node's children around (x, y), not the node itself. Root nodes and fixed
		/// nodes therefore act as invisible anchors.
		/// </summary>
		public void GuiEntry(float x, float y, bool mouseOverOnly = false)
		{
			level++;
			maxlevelcalc = Mathf.Max(maxlevelcalc, level);
			if (Left != null && Left.IsOk())
			{
				Left.GuiEntry(x, y, -45f, -1f, 1f, mouseOverOnly);
			}
			if (Right != null && Right.IsOk())
			{
				Right.GuiEntry(x, y, -45f, 1f, -1f, mouseOverOnly);
			}
			if (Up != null && Up.IsOk())
			{
				Up.GuiEntry(x, y, 45f, -1f, -1f, mouseOverOnly);
			}
			if (Down != null && Down.IsOk())
			{
				Down.GuiEntry(x, y, 45f, 1f, 1f, mouseOverOnly);
			}
			if (DirectLeft != null && DirectLeft.IsOk())
			{
				DirectLeft.GuiEntry(x, y, 0f, -1.44f, 0f, mouseOverOnly);
			}
			if (DirectRight != null && DirectRight.IsOk())
			{
				DirectRight.GuiEntry(x, y, 0f, 1.44f, 0f, mouseOverOnly);
			}
			foreach (OverlayNode fixedNode in FixedNodes)
			{
				// For example, on a 1920x1080 screen, (0.5, 0.1) anchors the node at (960, 972).
				fixedNode.GuiEntry(fixedNode.FixedRelativePosition.x * (float)Screen.width, (float)Screen.height - fixedNode.FixedRelativePosition.y * (float)Screen.height, mouseOverOnly);
			}
			level--;
		}

		private GUIStyle GetStyle()
		{
			// Branch nodes are styled by their open state. Leaf nodes are styled by highlight,
			// with separate styles for the horizontal extra slots.
			if (IsNode)
			{
				if (Open)
				{
					return LazyLoader.InteractiveOverlay.Get().STYLE_OpenNode;
				}
				return LazyLoader.InteractiveOverlay.Get().STYLE_Node;
			}
			if (ExtraNode)
			{
				if (IsHighlighted())
				{
					return LazyLoader.InteractiveOverlay.Get().STYLE_HighlightedBoxExtra;
				}
				return LazyLoader.InteractiveOverlay.Get().STYLE_StandardBoxExtra;
			}
			if (IsHighlighted())
			{
				return LazyLoader.InteractiveOverlay.Get().STYLE_HighlightedBox;
			}
			return LazyLoader.InteractiveOverlay.Get().STYLE_StandardBox;
		}

		/// <summary>
		/// Draws this node as a 100x30 button offset from its parent's centre (x, y) and rotated by
		/// angle. It then draws its own children when it is open or hovered.
		/// </summary>
		public void GuiEntry(float x, float y, float angle, float xOffset, float yOffset, bool mouseOverOnly = false)
		{
			// For the Right slot (offsets 1, -1) under a parent at (400, 300), the button is
			// centred at (450, 250) and tilted -45 degrees.
			Rect rect = new Rect(x + _halfWidth * xOffset - _halfWidth, y + _halfWidth * yOffset - 15f, _halfWidth * 2f, 30f);
			Vector2 pivot = new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
			GUIUtility.RotateAroundPivot(angle, pivot);
			// Only the deepest three levels reached on the last frame are drawn. With maxlevel 5,
			// levels 3 to 5 show, while levels 1 and 2 are still walked so that their open
			// children appear.
			if (level > maxlevel - 3)
			{
				if (mouseOverOnly)
				{
					GUI.backgroundColor = Color.gray;
					GUI.contentColor = Color.gray;
				}
				string text = ((FnDescription != null) ? FnDescription() : Description);
				if (ConfirmClicks > 0)
				{
					// With ConfirmClicks 2 the label shows (3), then (2), then (1). The Action
					// runs on the third click.
					text += $" ({ConfirmClicks - _clickCount + 1})";
				}
				if (GUI.Button(rect, new GUIContent(text, "t" + ToolTipIdentifier), GetStyle()))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					if (IsNode)
					{
						Open = !Open;
					}
					else if (_clickCount >= ConfirmClicks)
					{
						Action();
						_clickCount = 0;
					}
					else
					{
						_clickCount++;
					}
				}
				// The colours are reset to white so the gray used for preview drawing does not
				// leak into the next control.
				GUI.backgroundColor = Color.white;
				GUI.contentColor = Color.white;
			}
			// Undoing the rotation about the same pivot restores GUI.matrix for sibling buttons.
			GUIUtility.RotateAroundPivot(0f - angle, pivot);
			bool tooltipShown = GUI.tooltip == "t" + ToolTipIdentifier;
			if (Open || tooltipShown)
			{
				// The child anchor sits twice the half-width further along the same direction. A
				// node that is only hovered previews its children in gray.
				GuiEntry(x + xOffset * 2f * _halfWidth, y + yOffset * 2f * _halfWidth, mouseOverOnly || !Open);
			}
		}

		/// <summary>
		/// When every slot is taken, the current child on this node's own side is moved under a new
		/// "more..." node, and later additions go there; a head node (no side) moves its right child.
		/// </summary>
		private void PushNodeDown(OverlayNode newNode)
		{
			OverlayNode overlayNode = new OverlayNode();
			overlayNode.Description = "more...";
			// This is set first so that every later addition to this node goes to the new
			// "more..." node.
			NodePushingTo = overlayNode;
			if (OurNodePosition == NodePosition.Right || OurNodePosition == NodePosition.None)
			{
				OverlayNode right = Right;
				Right = overlayNode;
				overlayNode.OurNodePosition = NodePosition.Right;
				// The displaced child is re-added explicitly on the side recorded in its own
				// OurNodePosition.
				overlayNode.AddSubNode(right, right.OurNodePosition);
				overlayNode.AddSubNode(newNode);
			}
			else if (OurNodePosition == NodePosition.Down)
			{
				OverlayNode down = Down;
				Down = overlayNode;
				overlayNode.OurNodePosition = NodePosition.Down;
				overlayNode.AddSubNode(down, down.OurNodePosition);
				overlayNode.AddSubNode(newNode);
			}
			else if (OurNodePosition == NodePosition.Left)
			{
				OverlayNode left = Left;
				Left = overlayNode;
				overlayNode.OurNodePosition = NodePosition.Left;
				overlayNode.AddSubNode(left, left.OurNodePosition);
				overlayNode.AddSubNode(newNode);
			}
			else if (OurNodePosition == NodePosition.Up)
			{
				OverlayNode up = Up;
				Up = overlayNode;
				overlayNode.OurNodePosition = NodePosition.Up;
				overlayNode.AddSubNode(up, up.OurNodePosition);
				overlayNode.AddSubNode(newNode);
			}
		}

		/// <summary>
		/// Places newNode in the named slot and gives it the opposite side as its OurNodePosition.
		/// A position of None stores nothing and just returns the node.
		/// </summary>
		public OverlayNode AddSubNode(OverlayNode newNode, NodePosition desiredPosition)
		{
			if (desiredPosition == NodePosition.Right)
			{
				Right = newNode;
				newNode.OurNodePosition = NodePosition.Left;
			}
			else if (desiredPosition == NodePosition.Down)
			{
				Down = newNode;
				newNode.OurNodePosition = NodePosition.Up;
			}
			else if (desiredPosition == NodePosition.Left)
			{
				Left = newNode;
				newNode.OurNodePosition = NodePosition.Right;
			}
			else if (desiredPosition == NodePosition.Up)
			{
				Up = newNode;
				newNode.OurNodePosition = NodePosition.Down;
			}
			return newNode;
		}

		/// <summary>
		/// Slots are tried in the order Right, Down, Left, Up, and any slot facing back the way
		/// this node hangs is skipped. Large nodes then take DirectLeft and DirectRight. For
		/// example, a head node fills all four slots, and a fifth addition moves its Right child
		/// under "more...", where the new node lands in Down.
		/// </summary>
		public OverlayNode AddSubNode(OverlayNode newNode)
		{
			if (NodePushingTo != null)
			{
				NodePushingTo.AddSubNode(newNode);
				return newNode;
			}
			if (Right == null && OurNodePosition != NodePosition.Left)
			{
				Right = newNode;
				newNode.OurNodePosition = NodePosition.Right;
			}
			else if (Down == null && OurNodePosition != NodePosition.Up)
			{
				Down = newNode;
				newNode.OurNodePosition = NodePosition.Down;
			}
			else if (Left == null && OurNodePosition != NodePosition.Right)
			{
				Left = newNode;
				newNode.OurNodePosition = NodePosition.Left;
			}
			else if (Up == null && OurNodePosition != NodePosition.Down)
			{
				Up = newNode;
				newNode.OurNodePosition = NodePosition.Up;
			}
			else if (LargeNode && DirectLeft == null)
			{
				DirectLeft = newNode;
				newNode.ExtraNode = true;
			}
			else if (LargeNode && DirectRight == null)
			{
				DirectRight = newNode;
				newNode.ExtraNode = true;
			}
			else
			{
				// After this spill every later call is forwarded, so chains of "more..." nodes can
				// grow to any length.
				PushNodeDown(newNode);
			}
			return newNode;
		}
	}
}
