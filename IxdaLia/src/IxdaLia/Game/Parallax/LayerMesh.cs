/*
 * Scales this object so its shared mesh's width becomes one unit, and reapplies that every
 * LateUpdate in the editor. In play mode it can clone itself one unit to the left and right of the
 * parent, then removes this component after the first frame.
 */
using System;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.Game.Parallax
{
	[ExecuteInEditMode]
	public class LayerMesh : MonoBehaviour
	{
		public bool replicate;
	
		private Mesh mesh;
	
		private void LateUpdate()
		{
			UpdateScale();
		
			if(Application.isPlaying)
			{
				if(replicate)
				{
					Replicate(-1f);
					// The original sits at the parent's origin between its two copies at -1 and
					// +1.
					transform.localPosition = Vector3.zero;
					Replicate(1f);
				}
				
				UnityEngine.Object.Destroy(this);
			}
		}
	
		private void UpdateScale()
		{
			if(!mesh)
			{
				MeshFilter meshFilter = GetComponent<MeshFilter>();
				if(!meshFilter)
				{
					return;
				}
				mesh = meshFilter.sharedMesh;
			}
		
			float width = mesh.bounds.size.x;
			// A mesh 4 units wide gets a scale of 0.25, so one unit wide.
			Vector3 newScale = new Vector3(1f / width, 1f / width, 1f);
			if(transform.localScale != newScale)
			{
				transform.localScale = newScale;
			}
		}
	
		private void Replicate(float x)
		{
			Transform copy = transform.Instantiate();
			copy.parent = transform.parent;
			copy.localPosition = new Vector3(x, 0);
		
			LayerMesh rep = copy.GetComponent<LayerMesh>();
			rep.UpdateScale();
			// Each copy's own LayerMesh is removed after scaling, so copies never replicate again.
			UnityEngine.Object.Destroy(rep);
		}
	}
}
