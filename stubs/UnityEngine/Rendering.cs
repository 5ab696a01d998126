/*
 * Stand-in for Unity's rendering objects, which hold their settings but draw nothing: MeshRenderer
 * (sharedMaterial), Material (colour), Shader.Find, Camera (background colour), RenderSettings (fog
 * colour), ParticleSystem (Simulate moves its clock) and Sprite (a blank placeholder, as the art is
 * not here).
 */
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		Shader() { }
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		Material() { }
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Sprite : Object
	{
		Sprite() { }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	public class ParticleSystem : Component
	{
		public float time;

		/// <summary>Moves the system's clock on by t seconds (from 0 when restart is set), as Unity's fast-forward does.</summary>
		public void Simulate(float t, bool withChildren, bool restart) => time = restart ? t : time + t;
	}
}
