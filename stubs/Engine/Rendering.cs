// Stand-in for Unity's sprites and renderers: named placeholders, nothing is drawn.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(string name) => new Sprite { name = name };
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
}
