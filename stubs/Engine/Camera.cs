// Stand-in for the Unity engine: the camera, its fields and its perspective rays (the engine is not here; see README).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public RenderTexture targetTexture;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first active, enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		// The screen point as a direction in the camera's own axes, one unit forward.
		Vector3 ViewDirection(Vector3 screen)
		{
			float halfHeight = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float x = (screen.x / Screen.width * 2f - 1f) * halfHeight * aspect;
			float y = (screen.y / Screen.height * 2f - 1f) * halfHeight;
			return transform.right * x + transform.up * y + transform.forward;
		}

		// From the near plane through the screen point (in pixels, from the bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 direction = ViewDirection(position);
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}

		// Pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float z = Vector3.Dot(d, transform.forward);
			float halfHeight = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z;
			float x = Vector3.Dot(d, transform.right) / (halfHeight * aspect);
			float y = Vector3.Dot(d, transform.up) / halfHeight;
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, z);
		}
	}
}
