// Stand-in for the engine's Camera, written from its callers: holds its settings and does the projection maths; renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private static readonly List<Camera> s_All = new List<Camera>();

		public Camera()
		{
			s_All.Add(this);
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in s_All)
				{
					if (!c.EngineIsDestroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera current
		{
			get
			{
				// Returns main here; Unity gives the camera that is rendering right now, and null
				// outside rendering.
				return main;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				return s_All.FindAll(c => !c.EngineIsDestroyed && c.isActiveAndEnabled).ToArray();
			}
		}

		public static int allCamerasCount
		{
			get
			{
				return allCameras.Length;
			}
		}

		internal override void EngineDestroyNow()
		{
			s_All.Remove(this);
			base.EngineDestroyNow();
		}

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = Color.black;
		public RenderTexture targetTexture { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public DepthTextureMode depthTextureMode { get; set; }
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool forceIntoRenderTexture { get; set; }
		public float[] layerCullDistances { get; set; }
		public bool layerCullSpherical { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
			set
			{
				rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
			}
		}

		public int pixelWidth
		{
			get
			{
				return (int)pixelRect.width;
			}
		}

		public int pixelHeight
		{
			get
			{
				return (int)pixelRect.height;
			}
		}

		public float aspect
		{
			get
			{
				return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
			}
			// Ignores the value; in Unity, setting aspect overrides the one worked out from the
			// pixel size.
			set
			{
			}
		}

		public Vector3 velocity
		{
			get
			{
				// Always zero here; Unity reports how fast the camera moved over the last frame.
				return Vector3.zero;
			}
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = transform.worldToLocalMatrix;
				m.m20 = -m.m20;
				m.m21 = -m.m21;
				m.m22 = -m.m22;
				m.m23 = -m.m23;
				return m;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get
			{
				return worldToCameraMatrix.inverse;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				return Projection();
			}
			// Ignores the value, so projectionMatrix always comes from the fields above; Unity
			// keeps a set matrix until ResetProjectionMatrix.
			set
			{
			}
		}

		private Matrix4x4 Projection()
		{
			Matrix4x4 p = new Matrix4x4();
			float n = nearClipPlane;
			float f = farClipPlane;
			if (orthographic)
			{
				float h = orthographicSize;
				float w = h * aspect;
				p.m00 = 1f / w;
				p.m11 = 1f / h;
				p.m22 = -2f / (f - n);
				p.m23 = -(f + n) / (f - n);
				p.m33 = 1f;
				return p;
			}
			float t = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			p.m00 = t / aspect;
			p.m11 = t;
			p.m22 = -(f + n) / (f - n);
			p.m23 = -2f * f * n / (f - n);
			p.m32 = -1f;
			return p;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 c = Projection() * new Vector4(v.x, v.y, v.z, 1f);
			float w = c.w != 0f ? c.w : 1f;
			return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inv = (Projection() * worldToCameraMatrix).inverse;
			float z = position.z;
			Vector3 ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, 0.95f);
			Vector3 far = inv.MultiplyPoint(ndc);
			Vector3 dir = (far - transform.position).normalized;
			float along = Vector3.Dot(dir, transform.forward);
			return transform.position + dir * (along != 0f ? z / along : z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(orthographic ? p : transform.position, orthographic ? transform.forward : p - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
		}

		public void ResetAspect()
		{
		}

		public void ResetProjectionMatrix()
		{
		}

		public void ResetWorldToCameraMatrix()
		{
		}

		/// <summary>
		/// Copies only these settings; Unity copies all of the other camera's settings.
		/// </summary>
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			rect = other.rect;
		}
	}
}
