/*
 * Builds the current level's terrain on load and answers height and angle queries along x. A level
 * with a curve hands it to curveMesh and is queried through a CurveQuery. Otherwise a strip mesh
 * is built from the hill points for roadSegment, and queries go to TerrainHelper with x clamped to
 * the level bounds. Road element prefabs are then scattered at random spacing between the level's
 * start and end distances.
 */
using System;
using UnityEngine;
using Mimeria.Terrain;
using IxdaLia.Data;
using IxdaLia.Manager;
using IxdaLia.Util;
using IxdaLia.Game.Camera;

namespace IxdaLia.Game.Terrain
{
	public class TerrainBehaviour : LoadingBehaviour
	{
		private static TerrainBehaviour _current;
		public static TerrainBehaviour Current
		{
			get
			{
				// Cached; fetched again through SceneManager when unset or destroyed.
				if(_current)
					return _current;
				else
				{
					_current = SceneManager.GetComponent<TerrainBehaviour>();
					return _current;
				}
			}
		}
		
		public RoadSegment roadSegment;
		public CurveMesh curveMesh;
		
		public float minElementDistance;
		public float maxElementDistance;
	
		private CurveQuery curveQuery;
		/// <summary>
		/// Set only when the level has no curve.
		/// </summary>
		private Vector2[] hillpoints;
		private Rect bounds;
		
		private Mesh innerMesh;
		private Mesh mesh
		{
			get
			{
				return innerMesh;
			}
			set
			{
				// A replaced or nulled mesh is destroyed, so the mesh is owned here and released
				// on disable.
				if(innerMesh != value)
					UnityEngine.Object.DestroyImmediate(innerMesh);
				innerMesh = value;
			}
		}
		
		private void OnDisable()
		{
			mesh = null;
		}
	
		public void AdjustHeight(Transform ts)
		{
			float pos = ts.position.x;
			float height, angle;
			GetPointInfo(pos, out height, out angle);
			ts.position = new Vector3(pos, height);
		}
	
		public void GetPointInfo(float at, out float height, out float angle)
		{
			// The curve takes precedence; with neither source, height and angle are 0.
			if(curveQuery != null)
			{
				curveQuery.GetPointInfo(at, out height, out angle);
			}
			else if(hillpoints != null)
			{
				// Positions outside the level bounds read the values at the bounds' edges.
				TerrainHelper.GetPointInfo(hillpoints, Mathf.Clamp(at, bounds.xMin, bounds.xMax), out height, out angle);
			}
			else
			{
				height = 0f;
				angle = 0f;
			}
		}

		public float GetHeight(float at)
		{
			float h, a;
			GetPointInfo(at, out h, out a);
			return h;
		}

		public float GetAngle(float at)
		{
			float h, a;
			GetPointInfo(at, out h, out a);
			return a;
		}
		
		public override void OnLoad()
		{
			WorldInfo world = GameManager.CurrentWorld;
			LevelInfo level = GameManager.CurrentLevel;
			
			if(level.curve != null)
			{
				curveMesh.SetCurve(level.curve, world.terrainTex);
				curveQuery = new CurveQuery(level.curve);
			}
			else
			{
				hillpoints = level.hillpoints;
				bounds = level.bounds;
				
				Rect minCamBounds = CameraBehaviour.Current.MinBounds;
				Rect maxCamBounds = CameraBehaviour.Current.MaxBounds;
				
				// Converts the texture's pixel width to world units. For example, 512 px on a 1024
				// px screen with a max camera width of 20 gives 10 units per texture repeat.
				float textureWidth = world.terrainTex.width / (float)Screen.width * maxCamBounds.width;
				
				// The mesh is kept in the mesh field, which destroys it when replaced or disabled, and
				// handed to roadSegment.
				mesh = new Mesh();
				// Three vertices per hill point and four triangles per gap. Five points give 15
				// vertices and 48 indices.
				Vector3[] verts = new Vector3[hillpoints.Length * 3];
				Vector2[] uvs = new Vector2[hillpoints.Length * 3];
				int[] tris = new int[(hillpoints.Length - 1) * 4 * 3];
				for(int i = 0; i < hillpoints.Length; i++)
				{
					SetVertex(verts, i, minCamBounds.height, maxCamBounds.height);
					SetUV(uvs, i, textureWidth);
					if(i > 0)
					{
						SetTriangle(tris, i);
					}
				}
				mesh.vertices = verts;
				mesh.uv = uvs;
				mesh.triangles = tris;
				mesh.Optimize();
				mesh.RecalculateBounds();
				mesh.RecalculateNormals();
				
				roadSegment.SetValues(mesh, world.terrainTex);
			}
			
			AddRoadElements(world.roadElements, level.startDistance, level.endDistance);
		}
	
		private void SetVertex(Vector3[] verts, int index, float minCamSize, float maxCamSize)
		{
			Vector2 hillpoint = hillpoints[index];
			// Terrain depth under a point grows with its height. With bounds y 0..10, a point at y
			// 5 and camera heights 4 and 8, t is 0.5, so the bottom is 5 - 6 = -1.
			float t = Mathf.InverseLerp(bounds.yMin, bounds.yMax, hillpoint.y);
			float bottom = hillpoint.y - Mathf.Lerp(minCamSize, maxCamSize, t);
			// The vertices are bottom front, top front and top back, at z -0.5, -0.5 and 0.5.
			verts[index * 3] = new Vector3(hillpoint.x, bottom, -0.5f);
			verts[index * 3 + 1] = new Vector3(hillpoint.x, hillpoint.y, -0.5f);
			verts[index * 3 + 2] = new Vector3(hillpoint.x, hillpoint.y, 0.5f);
		}
	
		private void SetUV(Vector2[] uvs, int index, float width)
		{
			Vector2 hillpoint = hillpoints[index];
			// U repeats once per texture width along x; V is 0 at the bottom edge and 1 on both
			// top edges.
			uvs[index * 3] = new Vector2(hillpoint.x / width, 0);
			uvs[index * 3 + 1] = new Vector2(hillpoint.x / width, 1);
			uvs[index * 3 + 2] = new Vector2(hillpoint.x / width, 1);
		}
		
		private void SetTriangle(int[] tris, int index)
		{
			int curTri = (index - 1) * 4 * 3;
			int curVert = index * 3;
			int prevVert = (index - 1) * 3;
			// The first two triangles fill the front face from bottom to top between the two
			// points.
			tris[curTri + 0] = prevVert;
			tris[curTri + 1] = prevVert + 1;
			tris[curTri + 2] = curVert;

			tris[curTri + 3] = prevVert + 1;
			tris[curTri + 4] = curVert + 1;
			tris[curTri + 5] = curVert;

			// The last two triangles form the top strip running from the front edge to the back
			// edge.
			tris[curTri + 6] = prevVert + 1;
			tris[curTri + 7] = prevVert + 2;
			tris[curTri + 8] = curVert + 1;

			tris[curTri + 9] = prevVert + 2;
			tris[curTri + 10] = curVert + 2;
			tris[curTri + 11] = curVert + 1;
		}
		
		private void AddRoadElements(RoadElementBehaviour[] roadElements, float start, float end)
		{
			if(roadElements == null || roadElements.Length == 0)
				return;
			float current = start;
			// The loop checks before stepping, so the last element can land past end.
			while(current < end)
			{
				current += UnityEngine.Random.Range(minElementDistance, maxElementDistance);
				NewRoadElement(current, roadElements[UnityEngine.Random.Range(0, roadElements.Length)]);
			}
		}
	
		private void NewRoadElement(float at, RoadElementBehaviour prefab)
		{
			float height, angle;
			GetPointInfo(at, out height, out angle);
			
			// Tilted to the terrain slope and placed at z -1, in front of the road mesh.
			transform.AddChild(prefab, new Vector3(at, height, -1f), Quaternion.Euler(0, 0, angle));
		}
	}
}
