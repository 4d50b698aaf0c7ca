using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Game.Parallax;
using IxdaLia.Game.Particles;
using IxdaLia.Game.Terrain;

namespace IxdaLiaHost
{
	public static partial class Prefabs
	{
		/// <summary>
		/// A car body: the model the body animates and tints, and where the passenger's head sits.
		/// </summary>
		static GameObject CarBody(string name, Vector2 headPosition)
		{
			var go = Make.Obj(name);
			var model = Make.Obj("model", go.transform);
			model.Add<MeshFilter>().sharedMesh = Art.Quad;
			var body = go.Add<CarBodyBehaviour>();
			body.tintTarget = model.Add<MeshRenderer>();
			var moving = Make.Clip("moving", 1);
			moving.wrapMode = WrapMode.Loop;
			body.animationTarget = Make.Anim(model, moving);
			body.headPosition = headPosition;
			return go;
		}

		/// <summary>
		/// A particle effect that ends on its own: the root (ParticleBehaviour) goes once its
		/// emitter child is gone. A burst (autoRemove) removes its emitter as soon as it is spent.
		/// </summary>
		static GameObject Particles(string name, bool autoRemove)
		{
			var go = Make.Obj(name);
			go.Add<ParticleBehaviour>();
			var emitter = Make.Obj("Emitter", go.transform);
			emitter.Add<ParticleEmitter>().emit = true;
			if(autoRemove)
				emitter.Add<AutoRemoveParticle>();
			return go;
		}

		static GameObject Emitter(string name)
		{
			var go = Make.Obj(name);
			go.Add<ParticleEmitter>().emit = true;
			return go;
		}

		static GameObject Coin(Transform parent = null, Vector2 at = default(Vector2))
		{
			var go = Make.Obj("Coin", parent, at);
			var trigger = go.Add<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 0.6f;
			go.Add<MeshFilter>().sharedMesh = Art.Quad;
			go.Add<MeshRenderer>();
			go.Add<CoinBehaviour>().particlePrefab = Host.Prefab("Prefabs/CoinSparkle").GetComponent<ParticleBehaviour>();
			return go;
		}

		/// <summary>
		/// Coins laid out in a shape: x along the road, y the height above the ground there.
		/// </summary>
		static GameObject CoinBlock(string name, params Vector2[] coins)
		{
			var go = Make.Obj(name);
			go.Add<CoinBlockBehaviour>();
			foreach(Vector2 at in coins)
				Coin(go.transform, at);
			return go;
		}

		static Vector2[] Line(int count, float spacing, float height)
		{
			var points = new Vector2[count];
			for(int i = 0; i < count; i++)
				points[i] = new Vector2(i * spacing, height);
			return points;
		}

		static Vector2[] Arch(int count, float spacing, float height)
		{
			var points = new Vector2[count];
			for(int i = 0; i < count; i++)
			{
				float t = count > 1 ? i / (float)(count - 1) : 0.5f;
				points[i] = new Vector2(i * spacing, 1 + height * Mathf.Sin(t * Mathf.PI));
			}
			return points;
		}

		static GameObject EndGate()
		{
			var go = Make.Obj("EndGate");
			Make.Obj("LeftPost", go.transform, new Vector3(-1, 0)).Add<MeshRenderer>();
			Make.Obj("RightPost", go.transform, new Vector3(1, 0)).Add<MeshRenderer>();
			Make.Obj("Banner", go.transform, new Vector3(0, 4)).Add<MeshRenderer>();
			go.Add<EndGateBehaviour>();
			return go;
		}

		static GameObject RoadElement(string name)
		{
			var go = Make.Obj(name);
			go.Add<MeshFilter>().sharedMesh = Art.Quad;
			go.Add<MeshRenderer>();
			go.Add<RoadElementBehaviour>();
			return go;
		}

		/// <summary>
		/// The parallax background: a sky tile filling the view, a far layer of repeating hills
		/// (the mesh copied either side) and a near layer of scattered trees.
		/// </summary>
		static GameObject Background(string name)
		{
			var go = Make.Obj(name);
			go.Add<ParallaxRoot>();

			var sky = Make.Obj("Sky", go.transform);
			sky.Add<MeshFilter>().sharedMesh = Art.Quad;
			sky.Add<MeshRenderer>();
			var tile = sky.Add<BackgroundTileLayer>();
			tile.layer = 20;

			var hills = Make.Obj("Hills", go.transform);
			var far = hills.Add<ParallaxLayer>();
			far.layer = 15;
			far.height = -2;
			far.relativeSpeed = 0.2f;
			var hillsMesh = Make.Obj("Mesh", hills.transform);
			hillsMesh.Add<MeshFilter>().sharedMesh = Art.Quad;
			hillsMesh.Add<MeshRenderer>();
			hillsMesh.Add<LayerMesh>().replicate = true;

			var trees = Make.Obj("Trees", go.transform);
			var near = trees.Add<RandomLayer>();
			near.layer = 5;
			near.height = -1;
			near.relativeSpeed = 0.5f;
			near.minDistance = 4;
			near.maxDistance = 10;
			for(int i = 1; i <= 4; i++)
			{
				var tree = Make.Obj("Tree" + i, trees.transform);
				tree.Add<MeshFilter>().sharedMesh = Art.Quad;
				tree.Add<MeshRenderer>();
			}
			return go;
		}
	}
}
