// Stand-in for the Unity engine: Mesh, vertex data only (nothing is drawn).
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		int[] triangleArray = new int[0];
		Vector2[] uvArray = new Vector2[0];
		Color[] colorArray = new Color[0];
		Bounds meshBounds;

		public Mesh() { }

		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set
			{
				vertexArray = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				RecalculateBounds();
			}
		}

		public int vertexCount
		{
			get { return vertexArray.Length; }
		}

		public int[] triangles
		{
			get { return (int[])triangleArray.Clone(); }
			set { triangleArray = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvArray.Clone(); }
			set { uvArray = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Color32[] colors32
		{
			get
			{
				var result = new Color32[colorArray.Length];
				for (int i = 0; i < result.Length; i++)
					result[i] = colorArray[i];
				return result;
			}
			set
			{
				if (value == null)
				{
					colorArray = new Color[0];
					return;
				}
				colorArray = new Color[value.Length];
				for (int i = 0; i < value.Length; i++)
					colorArray[i] = value[i];
			}
		}

		public Bounds bounds
		{
			get { return meshBounds; }
		}

		public void Clear()
		{
			vertexArray = new Vector3[0];
			triangleArray = new int[0];
			uvArray = new Vector2[0];
			colorArray = new Color[0];
			meshBounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				meshBounds = new Bounds();
				return;
			}
			Vector3 min = vertexArray[0], max = vertexArray[0];
			foreach (Vector3 v in vertexArray)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			meshBounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>
		/// Nothing to do without a renderer: normals are only for lighting.
		/// </summary>
		public void RecalculateNormals() { }

		/// <summary>
		/// Nothing to do without a graphics card.
		/// </summary>
		public void Optimize() { }

		/// <summary>
		/// Nothing to do without a graphics card.
		/// </summary>
		public void MarkDynamic() { }

		// Read by the physics without copying.
		internal Vector3[] VertexData
		{
			get { return vertexArray; }
		}

		internal int[] TriangleData
		{
			get { return triangleArray; }
		}
	}
}
