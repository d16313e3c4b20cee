// Stands in for Unity's engine, which is not on these machines: meshes, materials, the camera and the screen, and UI text.
// Nothing is rendered: Graphics.DrawMesh keeps what was drawn in the frame for the host to report.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		// Unity compiles the shader of that name; with no renderer here, there is nothing to compile.
		public static Shader Find(string name) {
			return new Shader();
		}
	}

	public class Material : Object {
		public Material(Shader shader) {
		}

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}

		public float GetFloat(string name) {
			return floats[name];
		}

		private Dictionary<string, float> floats = new Dictionary<string, float>();
	}

	public enum MeshTopology { Lines }

	public class Mesh : Object {
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) {
			lines = indices;
		}

		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public int[] lines = new int[0];
	}

	public static class Graphics {
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) {
			drawn.Add(mesh);
		}

		public static List<Mesh> drawn = new List<Mesh>();
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Camera : Component {
		/// <summary>
		/// Found by the name "Main Camera" in this stub, unlike Unity, which looks for the
		/// MainCamera tag.
		/// </summary>
		public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }

		public float orthographicSize;
	}

	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
