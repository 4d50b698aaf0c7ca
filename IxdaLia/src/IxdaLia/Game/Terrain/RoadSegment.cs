/*
 * Gives this object's mesh filter, renderer and collider one mesh. Each SetValues call creates a
 * new textured material from the shader.
 */
using UnityEngine;

namespace IxdaLia.Game.Terrain
{
	public class RoadSegment : MonoBehaviour
	{
		public Shader shader;
		
		private Material innerMaterial;
		private Material material
		{
			get
			{
				return innerMaterial;
			}
			set
			{
				// The previous material is destroyed on replacement, and also when disabling sets
				// it to null.
				if(innerMaterial != value)
					Object.DestroyImmediate(innerMaterial);
				innerMaterial = value;
			}
		}
		
		private void OnDisable()
		{
			material = null;
		}
		
		public void SetValues(Mesh mesh, Texture2D tex)
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			MeshCollider meshCollider = GetComponent<MeshCollider>();
			
			material = new Material(shader);
			material.mainTexture = tex;
			meshFilter.sharedMesh = mesh;
			meshRenderer.sharedMaterial = material;
			meshCollider.sharedMesh = mesh;
		}
	}
}
