using System.Linq;
using Mimeria.Terrain;
using Mimeria.Util;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class MimeriaTests : FrameworkTestBase
	{
		/// <summary>
		/// Ten flat metres, then a 45 degree ramp rising 10 metres over 10. The joint between them
		/// turns 5 degrees a metre: 9 metres whose rise is the sum of tan(5..45 degrees).
		/// </summary>
		static Curve FlatThenRamp()
		{
			Curve curve = (Curve)ScriptableObject.CreateInstance(typeof(Curve));
			curve.blocks = new[]
			{
				new CurveBlock { width = 10f, height = 0f },
				new CurveBlock { width = 10f, height = 10f, functions = new[] { new FunctionPart { type = FunctionType.LINEAR } } },
			};
			return curve;
		}

		static Camera NewCamera()
		{
			Camera camera = new GameObject("Camera").AddComponent<Camera>();
			camera.orthographicSize = 5f;
			return camera;
		}

		/// <summary>
		/// A ground object as the game's terrain has it, its CurveMesh set to the curve.
		/// </summary>
		static CurveMesh Ground(Curve curve, Camera camera)
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<MeshFilter>();
			ground.AddComponent<MeshRenderer>();
			ground.AddComponent<MeshCollider>();
			CurveMesh mesh = ground.AddComponent<CurveMesh>();
			mesh.gameCamera = camera;
			mesh.shader = Shader.Find("Unlit/Texture");
			mesh.SetCurve(curve, new Texture2D(1, 1));
			return mesh;
		}

		static readonly float JointRise = Enumerable.Range(1, 9).Sum(k => Mathf.Tan(5f * k * Mathf.Deg2Rad));

		// Job 21: a curve asset from the game's data generates its blocks one after the other,
		// the query reads its points and the mesh is built around the camera's view.
		[Fact]
		public void Curve_GeneratesQueriesAndBuildsItsMesh()
		{
			Curve curve = Resources.Load<Curve>("Data/Curves/farm-rolling");
			Assert.Equal(5, curve.blockCount);
			Assert.Same(curve[4], curve[-1]);
			Assert.Null(curve[5]);

			Rect bounds = curve.bounds;
			CurveBlock[] blocks = curve.ToArray();
			for (int i = 1; i < blocks.Length; i++)
			{
				Assert.Equal(blocks[i - 1].endPosition, blocks[i].startPosition);
			}
			Assert.Equal(0f, bounds.xMin);
			Assert.Equal(curve[-1].endPosition.x, bounds.xMax);
			Assert.True(bounds.yMax > 0f && bounds.yMin < 0f);

			CurveQuery query = new CurveQuery(curve);
			foreach (Vector2 point in new[] { curve[1][30], curve[3][7], curve[0][3] })
			{
				float height, angle;
				query.GetPointInfo(point.x, out height, out angle);
				Assert.Equal(point.y, height, 3);
			}

			Camera camera = NewCamera();
			CurveMesh mesh = Ground(curve, camera);
			MeshFilter filter = mesh.GetComponent<MeshFilter>();
			MeshCollider collider = mesh.GetComponent<MeshCollider>();
			Assert.Equal(2 * blocks.Sum(b => b.pointCount), collider.sharedMesh.vertexCount);

			foreach (float x in new[] { 0f, 120f })
			{
				camera.transform.position = new Vector3(x, 0f, -10f);
				Host.Frame();
				Vector3[] vertices = filter.sharedMesh.vertices;
				float half = camera.orthographicSize * camera.aspect + 1f;
				Assert.True(vertices.Length > 10);
				Assert.All(vertices, v => Assert.InRange(v.x, x - half - 0.001f, x + half + 0.001f));
				Assert.Equal(3 * (vertices.Length - 2), filter.sharedMesh.triangles.Length);
			}
		}

		// Left of the curve the ground goes on along the first segment; disabling the object and
		// enabling it again keeps its material and meshes, which go when it is destroyed.
		[Fact]
		public void CurveMesh_ExtendsTheFirstSegment_AndKeepsItsMeshesUntilDestroyed()
		{
			Curve curve = (Curve)ScriptableObject.CreateInstance(typeof(Curve));
			// One hill 2 metres wide and 2 high: points (0,0), (1,2) and (2,0).
			curve.blocks = new[] { new CurveBlock { width = 2f, height = 2f, functions = new[] { new FunctionPart { type = FunctionType.COSINE } } } };
			CurveMesh mesh = Ground(curve, NewCamera());
			MeshRenderer renderer = mesh.GetComponent<MeshRenderer>();
			MeshCollider collider = mesh.GetComponent<MeshCollider>();
			MeshFilter filter = mesh.GetComponent<MeshFilter>();

			Vector3 left = filter.sharedMesh.vertices[0];
			Assert.True(left.x < -1f);
			Assert.Equal(2f * left.x, left.y, 3);

			mesh.gameObject.SetActive(false);
			mesh.gameObject.SetActive(true);
			Host.Frame();
			Assert.True(renderer.sharedMaterial && collider.sharedMesh && filter.sharedMesh);

			Material material = renderer.sharedMaterial;
			Object.Destroy(mesh.gameObject);
			Host.Frame();
			Assert.False(material || collider.sharedMesh);
		}

		[Fact]
		public void Curve_JoinsBlocksWithAJoint()
		{
			Curve curve = FlatThenRamp();
			Rect bounds = curve.bounds;

			Assert.Equal(new Vector2(10f, 0f), curve[1].startPosition);
			Assert.Equal(19f, curve[1].startCurve.x, 3);
			Assert.Equal(JointRise, curve[1].startCurve.y, 3);
			Assert.Equal(20, curve[1].pointCount);
			Assert.Equal(29f, bounds.xMax, 3);
			Assert.Equal(JointRise + 10f, bounds.yMax, 3);
			Assert.Equal(0f, bounds.yMin);
		}

		// Heights and angles on the flat, in the joint and on the ramp; nothing outside the curve.
		[Theory]
		[InlineData(0f, 0f, 0f)]
		[InlineData(5f, 0f, 0f)]
		[InlineData(10f, 0f, 0f)]
		[InlineData(12.5f, 0.3978f, 15f)]
		[InlineData(24.5f, 5.5f, 45f)]
		[InlineData(29f, 10f, 45f)]
		[InlineData(-1f, 0f, 0f)]
		[InlineData(30f, 0f, 0f)]
		public void CurveQuery_GivesHeightAndAngle(float at, float height, float angle)
		{
			Curve curve = FlatThenRamp();
			curve.Generate();
			float expected = at >= 19f && at <= 29f ? JointRise + height : height;
			CurveQuery forward = new CurveQuery(curve);
			CurveQuery back = new CurveQuery(curve);
			float h, a, ignored;

			// One query reads from the start, the other comes back from the far end.
			back.GetPointInfo(28f, out ignored, out ignored);
			foreach (CurveQuery query in new[] { forward, back })
			{
				query.GetPointInfo(at, out h, out a);
				Assert.Equal(expected, h, 3);
				Assert.Equal(angle, a, 2);
			}
		}

		// A block 10 metres wide and 4 high.
		[Theory]
		[InlineData(FunctionType.LINEAR, 1f, 1f, 5f, 2f)]
		[InlineData(FunctionType.LINEAR, -0.5f, 1f, 10f, -2f)]
		[InlineData(FunctionType.SINE, 1f, 1f, 2.5f, 2f)]
		[InlineData(FunctionType.SINE, 1f, 0.5f, 2.5f, 0f)]
		[InlineData(FunctionType.COSINE, 1f, 1f, 5f, 4f)]
		[InlineData(FunctionType.COSINE, 1f, 0.5f, 5f, 0f)]
		[InlineData(FunctionType.SINE, 1f, 0f, 2.5f, 0f)]
		public void FunctionPart_FitsTheBlock(FunctionType type, float amplitude, float period, float at, float height)
		{
			FunctionPart part = new FunctionPart { type = type, amplitude = amplitude, period = period };
			Assert.Equal(height, part.Apply(at, 10f, 4f), 4);
		}

		[Theory]
		[InlineData(0, 1)]
		[InlineData(2, 3)]
		[InlineData(-1, 3)]
		[InlineData(-3, 1)]
		[InlineData(3, 0)]
		[InlineData(-4, 0)]
		public void SafeArray_TakesNegativeIndexesAndFailsSilently(int index, int expected)
		{
			int[] values = { 1, 2, 3 };
			SafeArray<int> safe = values;
			SafeArray<int> none = (int[])null;

			Assert.Equal(expected, safe[index]);
			safe[index] = 9;
			none[index] = 9;
			Assert.Equal(expected == 0 ? 6 : 15 - expected, values.Sum());
			Assert.Equal(0, none[index]);
			Assert.Equal(0, none.length);
		}

		[Fact]
		public void UnityUtil_NewChildKeepsThePrefabsLocalPlacement()
		{
			Transform parent = new GameObject("Parent").transform;
			parent.position = new Vector3(100f, 50f, 0f);
			parent.localScale = new Vector3(3f, 3f, 3f);
			GameObject prefab = new GameObject("Prefab");
			prefab.transform.localPosition = new Vector3(1f, 2f, 3f);
			prefab.transform.localScale = new Vector3(2f, 2f, 2f);

			GameObject child = parent.NewChild(prefab);

			Assert.NotSame(prefab, child);
			Assert.Same(parent, child.transform.parent);
			Assert.Equal(new Vector3(1f, 2f, 3f), child.transform.localPosition);
			Assert.Equal(new Vector3(2f, 2f, 2f), child.transform.localScale);
			Assert.Contains(child.transform, UnityUtil.FindAllObjects<Transform>());
		}
	}
}
