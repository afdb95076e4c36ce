// Stand-in for the engine's Camera, written for this port: a camera that draws nothing but does the
// engine's projection math. It looks down its negative z (its transform's forward, with z flipped in
// the world-to-camera matrix); its projection is a perspective one from fieldOfView, near, far and
// the screen's aspect, or an orthographic one orthographicSize high, unless a script sets
// projectionMatrix. Its viewport is the whole screen.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		Matrix4x4? m_projection;

		public float fieldOfView { get; set; } = 60f;
		public float near { get; set; } = 0.3f;
		public float far { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public int cullingMask { get; set; } = -1;

		/// <summary>
		/// Once set, the projection stays as set, whatever the other settings.
		/// </summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_projection.HasValue) return m_projection.Value;
				float __aspect = (float)Screen.width / Screen.height;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, __aspect, near, far);
				return Matrix4x4.Ortho(-orthographicSize * __aspect, orthographicSize * __aspect, -orthographicSize, orthographicSize, near, far);
			}
			set { m_projection = value; }
		}

		/// <summary>
		/// World space to camera space, where the camera looks down negative z.
		/// </summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 __flip = Matrix4x4.identity;
				__flip.m22 = -1f;
				return __flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		/// <summary>
		/// Screen pixels (y up) and z as the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p_position)
		{
			Vector3 __camera = worldToCameraMatrix.MultiplyPoint(p_position);
			Vector3 __ndc = projectionMatrix.MultiplyPoint(__camera);
			return new Vector3((__ndc.x + 1f) * 0.5f * Screen.width, (__ndc.y + 1f) * 0.5f * Screen.height, -__camera.z);
		}

		/// <summary>
		/// The world point under the screen pixel, p_position.z in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p_position)
		{
			Vector3 __near, __far;
			Unproject(p_position, out __near, out __far);
			float __t = (p_position.z + __near.z) / (__near.z - __far.z);
			Vector3 __camera = __near + (__far - __near) * __t;
			return worldToCameraMatrix.inverse.MultiplyPoint(__camera);
		}

		/// <summary>
		/// The ray from the near plane through the screen pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p_position)
		{
			Vector3 __near, __far;
			Unproject(p_position, out __near, out __far);
			Matrix4x4 __cameraToWorld = worldToCameraMatrix.inverse;
			Vector3 __origin = __cameraToWorld.MultiplyPoint(__near);
			return new Ray(__origin, __cameraToWorld.MultiplyPoint(__far) - __origin);
		}

		/// <summary>
		/// The camera-space points of the screen pixel on the near and far planes.
		/// </summary>
		void Unproject(Vector3 p_position, out Vector3 p_near, out Vector3 p_far)
		{
			Matrix4x4 __inverse = projectionMatrix.inverse;
			float __x = p_position.x / Screen.width * 2f - 1f, __y = p_position.y / Screen.height * 2f - 1f;
			p_near = __inverse.MultiplyPoint(new Vector3(__x, __y, -1f));
			p_far = __inverse.MultiplyPoint(new Vector3(__x, __y, 1f));
		}
	}
}
