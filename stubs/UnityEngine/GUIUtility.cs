// Stand-in for the engine's GUIUtility, written from its callers.
namespace UnityEngine
{
	public class GUIUtility
	{
		private static int s_NextControlID;

		public static int hotControl { get; set; }
		public static int keyboardControl { get; set; }
		public static string systemCopyBuffer { get; set; } = "";

		public static int GetControlID(FocusType focus)
		{
			return ++s_NextControlID;
		}

		public static int GetControlID(int hint, FocusType focus)
		{
			return ++s_NextControlID;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return GUI.matrix.inverse.MultiplyPoint3x4(screenPoint);
		}

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return GUI.matrix.MultiplyPoint3x4(guiPoint);
		}

		/// <summary>
		/// Returns and lets the caller carry on, whereas Unity throws ExitGUIException to abandon
		/// the rest of the GUI pass.
		/// </summary>
		public static void ExitGUI()
		{
		}
	}
}
