using UnityEngine;
using Mimeria.Terrain;

namespace Mimeria.Terrain
{
	/// <summary>
	/// These meshes are generated procedurally and regenerated at views where The CurveMesh object is on.
	/// It also handles Mesh destruction for you ;)
	/// </summary>
	public class CurveMesh : MonoBehaviour
	{
		/// <summary>
		/// The gameCamera object to be used for calculating the position of the verts
		/// </summary>
		public Camera gameCamera;

		/// <summary>
		/// The shader to be used by mesh
		/// </summary>
		public Shader shader;

		private Curve curve;
		private RendererMeshGen rendererMeshGen;
		private Vector3 lastCamPos;
		private Vector3 lastPos;
		
		// inner components
		private Material innerMaterial;
		private Mesh innerRendererMesh;
		private Mesh innerColliderMesh;
		private MeshFilter meshFilter;
		private MeshRenderer meshRenderer;
		private MeshCollider meshCollider;
		
		private Material material
		{
			get { return this.innerMaterial; }
			set
			{
				// The old material is destroyed only when a different one is assigned. Reassigning
				// the same instance keeps it.
				if (this.innerMaterial != value)
				{
					DestroyImmediate(this.innerMaterial);
				}
				
				this.innerMaterial = value;
			}
		}
		
		private Mesh rendererMesh
		{
			get
			{
				// Unity's null check is also true after destruction, so a destroyed mesh is
				// recreated on demand.
				if (!this.innerRendererMesh)
				{
					this.innerRendererMesh = new Mesh();
					this.innerRendererMesh.name = "[Generated] Renderer CurveMesh";
					// HideAndDontSave meshes are never cleaned up by scene changes, which is why
					// OnDestroy destroys them.
					this.innerRendererMesh.hideFlags = HideFlags.HideAndDontSave;
					this.innerRendererMesh.MarkDynamic();
				}
				
				return this.innerRendererMesh;
			}
		}
		
		private Mesh colliderMesh
		{
			get
			{
				if (!this.innerColliderMesh)
				{
					this.innerColliderMesh = new Mesh();
					this.innerColliderMesh.name = "[Generated] Collider CurveMesh";
					this.innerColliderMesh.hideFlags = HideFlags.HideAndDontSave;
					this.innerColliderMesh.MarkDynamic();
				}
				
				return this.innerColliderMesh;
			}
		}

		void OnEnable()
		{
			this.rendererMeshGen = new RendererMeshGen();
			
			this.meshFilter = this.GetComponent<MeshFilter>();
			this.meshRenderer = this.GetComponent<MeshRenderer>();
			this.meshCollider = this.GetComponent<MeshCollider>();
		}
		
		void OnDestroy()
		{
			// this will destroy the old mesh & material if old != new
			this.material = null;
			
			// destroy any old mesh
			if (this.innerRendererMesh) DestroyImmediate(this.innerRendererMesh);
			if (this.innerColliderMesh) DestroyImmediate(this.innerColliderMesh);
		}

		void LateUpdate()
		{
			// disallow if something't missing (disable the object)
			if (!this.gameCamera || !this.curve)
			{
				// Deactivates until SetCurve supplies a curve and activates the object again.
				this.gameObject.SetActive(false);
				return;
			}
			
			// The mesh is rebuilt only when the object or the camera has moved.
			if (lastPos != transform.position || lastCamPos != gameCamera.transform.position)
			{
				lastPos = transform.position;
				lastCamPos = gameCamera.transform.position;
				UpdateMesh();
			}
		}

		/// <summary>
		/// Define the curve object to be used.
		/// </summary>
		public void SetCurve(Curve curve, Texture2D tex)
		{
			this.curve = curve;
			// The curve is generated before the collider reads its points.
			this.curve.Generate();

			this.material = new Material(this.shader);
			this.material.mainTexture = tex;

			// generate collider mesh
			ColliderMeshGen cMeshGen = new ColliderMeshGen();

			// make sure it loads all
			cMeshGen.Reset(0f);

			foreach (CurveBlock b in curve)
			{
				foreach (Vector2 p in b)
				{
					cMeshGen.AddCurvePoint(p);
				}
			}

			// fill mesh
			cMeshGen.FillMesh(this.colliderMesh);
			
			// add mesh to renderer/collider
			this.meshRenderer.sharedMaterial = this.material;
			this.meshCollider.sharedMesh = this.colliderMesh;
			
			// activate object
			this.gameObject.SetActive(true);
			
			// force update
			this.UpdateMesh();
		}
		
		public void UpdateMesh()
		{
			if (!this.curve)
				return;
			
			Vector2 center = this.transform.position;
			Vector2 camCenter = this.gameCamera.transform.position;
			
			float verticalSize = this.gameCamera.orthographicSize;
			float horizontalSize = verticalSize * this.gameCamera.aspect;
			
			// blocks to test
			Rect r = new Rect(); // updated visible range
			
			// Visible area in local space, widened 1 unit on each side so the edge columns reach
			// past the screen.
			r.xMin = camCenter.x - horizontalSize - 1f - center.x;
			r.xMax = camCenter.x + horizontalSize + 1f - center.x;
			r.yMin = camCenter.y - verticalSize - center.y;
			r.yMax = camCenter.y + verticalSize - center.y;
			
			// Fill ends at the bottom of the view. Points lower than that get a bottom vertex
			// level with themselves.
			this.rendererMeshGen.Reset(r.yMin);
			
			// exclude blockCount = 0 cuz it won't have anything to add.
			if (this.curve.blockCount > 0)
			{
				// Starts filling the area (from left)
				CurveBlock firstBlock = this.curve[0];
				if (r.xMin < firstBlock.startPosition.x)
				{
					float deltaX = firstBlock.startPosition.x - r.xMin;
					
					float startAngle = 0f;
					if (firstBlock.pointCount >= 2)
					{
						Vector2 diffStart = firstBlock[1] - firstBlock[0];
						startAngle = Mathf.Atan2(diffStart.y, diffStart.x);
					}

					// add points
					this.AddCurvePoint(firstBlock.startPosition - new Vector2(deltaX, Mathf.Tan(startAngle) * deltaX));
					this.AddCurvePoint(firstBlock.startPosition);
				}

				// iterate blocks, test if intersect and add their points that are in it.
				foreach (CurveBlock block in this.curve)
				{
					// Skips blocks to the left and stops at the first one to the right, relying on
					// blocks being in ascending x.
					if (block.endPosition.x < r.xMin)
					{
						continue;
					}
					if (block.startPosition.x > r.xMax)
					{
						break;
					}
					
					foreach (Vector2 pt in block)
					{
						if (pt.x < r.xMin)
						{
							continue;
						}
						if (pt.x > r.xMax)
						{
							break;
						}

						// add point rendering point
						this.AddCurvePoint(pt);
					}
				}
				
				// fills the rest of the area (to right)
				CurveBlock lastBlock = this.curve[-1];
				// Extends the last segment's slope past the curve's end to fill the right edge.
				if (r.xMax > lastBlock.endPosition.x)
				{
					float deltaX = r.xMax - lastBlock.endPosition.x;

					float endAngle = 0f;
					if (lastBlock.pointCount >= 2)
					{
						Vector2 diffEnd = lastBlock[-1] - lastBlock[-2];
						endAngle = Mathf.Atan2(diffEnd.y, diffEnd.x);
					}

					// add points
					this.AddCurvePoint(lastBlock.endPosition);
					this.AddCurvePoint(lastBlock.endPosition + new Vector2(deltaX, Mathf.Tan(endAngle) * deltaX));
				}
			}

			// finish/update mesh
			this.rendererMeshGen.FillMesh(this.rendererMesh);

			// set mesh to object
			this.meshFilter.sharedMesh = rendererMesh;
		}

		private void AddCurvePoint(Vector2 pt)
		{
			this.rendererMeshGen.AddCurvePoint(pt);
		}

		private abstract class MeshGen
		{
			protected float bottom;
			protected int pointCount;
			
			protected BetterList<Vector3> verts;
			protected BetterList<int> tris;
			protected BetterList<Vector2> uvs;

			public MeshGen()
			{
				this.verts = new BetterList<Vector3>();
				this.tris = new BetterList<int>();
				this.uvs = new BetterList<Vector2>();
			}
			
			public void Reset(float bottom)
			{
				this.bottom = bottom;
				this.pointCount = 0;
				
				this.verts.Clear();
				this.tris.Clear();
				this.uvs.Clear();
			}
			
			public void FillMesh(Mesh mesh)
			{
				mesh.Clear();
				mesh.vertices = this.verts.ToArray();
				mesh.triangles = this.tris.ToArray();
				mesh.uv = uvs.size > 0 ? uvs.ToArray() : null;
				mesh.colors32 = null;
				
				mesh.Optimize();
				mesh.RecalculateBounds();
				mesh.RecalculateNormals();
			}
			
			public void AddCurvePoint(Vector2 pt)
			{
				// add vertices
				this.AddTriple(pt);
					
				if (this.pointCount > 0)
				{
					this.AddTriangle(this.pointCount);
				}
				
				this.pointCount++;
			}

			protected abstract void AddTriple(Vector2 pt);

			// add triangle on previous confinement (-1 index)
			private void AddTriangle(int index)
			{
				// Each point adds two vertices, so point i owns indices 2i and 2i+1.
				int prev = (index - 1) * 2;
				int curr = index * 2;
				
				// top face
				this.AddQuad(prev, prev + 1, curr + 1, curr);
			}

			private void AddQuad(int p1, int p2, int p3, int p4)
			{
				// Two triangles per quad, in a fixed winding that sets which side faces the
				// camera.
				this.tris.Add(p1);
				this.tris.Add(p4);
				this.tris.Add(p3);
				
				this.tris.Add(p1);
				this.tris.Add(p3);
				this.tris.Add(p2);
			}
		}

		private class RendererMeshGen : MeshGen
		{
			public RendererMeshGen() { }
			
			protected override void AddTriple(Vector2 pt)
			{
				Vector2 top = pt;
				// The bottom vertex never sits above its curve point.
				Vector2 bot = new Vector2(pt.x, Mathf.Min(pt.y, this.bottom));
				
				this.verts.Add(top);
				this.verts.Add(bot);
				
				// u follows world x, so the texture repeats every unit. v runs from 1 at the top
				// to 0 at the bottom.
				this.uvs.Add(new Vector2(pt.x, 1f));
				this.uvs.Add(new Vector2(pt.x, 0f));
			}
		}

		private class ColliderMeshGen : MeshGen
		{
			public ColliderMeshGen() { }

			protected override void AddTriple(Vector2 pt)
			{
				// The collider is extruded 1 unit in depth, centred on z = 0.
				this.verts.Add(new Vector3(pt.x, pt.y, 0.5f));
				this.verts.Add(new Vector3(pt.x, pt.y, -0.5f));
			}
		}
	}
}
