// Stand-in for Unity's Camera: an orthographic view on the fixed portrait screen (Screen.width x Screen.height).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(c.x + (s.x / Screen.width * 2 - 1) * w, c.y + (s.y / Screen.height * 2 - 1) * h, c.z + s.z);
		}
	}
}
