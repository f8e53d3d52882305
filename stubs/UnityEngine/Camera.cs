// Stand-in for the Unity engine: Camera, with the screen mapping of an orthographic view.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float near = 0.3f;
		public float far = 1000;
		public float depth;

		// The enabled camera on an active object tagged "MainCamera" (FindObjectsOfType finds only active ones).
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The view is a world rect of 2 * orthographicSize * aspect by 2 * orthographicSize centred
		// on the camera; a ray starts on the near plane and runs along the camera's forward.
		public Ray ScreenPointToRay(Vector3 pPosition)
		{
			Transform t = transform;
			float x = (pPosition.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
			float y = (pPosition.y / Screen.height - 0.5f) * 2 * orthographicSize;
			return new Ray(t.position + t.right * x + t.up * y + t.forward * near, t.forward);
		}

		// Screen pixels; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 pPosition)
		{
			Transform t = transform;
			Vector3 d = pPosition - t.position;
			return new Vector3(
				(Vector3.Dot(d, t.right) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				(Vector3.Dot(d, t.up) / (2 * orthographicSize) + 0.5f) * Screen.height,
				Vector3.Dot(d, t.forward));
		}
	}
}
