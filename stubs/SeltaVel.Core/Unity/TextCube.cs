// Replacement for the framework's TextCube (a box shown around something, with a label on each face), written from its callers.
using SeltaVel.Core.Geometry;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class TextCube : MonoBehaviour
	{
		public string TextLeft { get; private set; }
		public string TextRight { get; private set; }
		public string TextUp { get; private set; }
		public string TextBack { get; private set; }
		public string TextForward { get; private set; }

		public bool Active
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		/// <summary>Moves, turns and sizes the cube to fill the box.</summary>
		public void SetSizePositionRotation(BoundingBox box)
		{
			transform.position = box.GlobalCentre;
			transform.rotation = box.R;
			transform.localScale = box.M - box.m;
		}

		public void SetTextLeft(string text)
		{
			TextLeft = text;
		}

		public void SetTextRight(string text)
		{
			TextRight = text;
		}

		public void SetTextUp(string text)
		{
			TextUp = text;
		}

		public void SetTextBack(string text)
		{
			TextBack = text;
		}

		public void SetTextForward(string text)
		{
			TextForward = text;
		}
	}
}
