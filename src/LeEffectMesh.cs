/*
 * Uses an existing mesh from effectObject instead of building one. It prefers the MeshFilter's
 * mesh and falls back to the SkinnedMeshRenderer's shared mesh. It then snapshots the mesh arrays
 * and reapplies previously recorded UVs.
 */
using UnityEngine;

public class LeEffectMesh : LeEffectCone {
	
	public override bool buildMesh(LeEffect e){
		eff = e;
		
		if(eff.effectObject.GetComponent<MeshFilter>() != null){
			_shapeMesh = eff.effectObject.GetComponent<MeshFilter>().mesh;
		} else if (eff.effectObject.GetComponent<SkinnedMeshRenderer>() != null){
			_shapeMesh = eff.effectObject.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		}
		//initialize the mesh information
		
		_meshVertices = _shapeMesh.vertices;
		_meshTriangles = _shapeMesh.triangles;
		_meshNormals = _shapeMesh.normals;
		_meshUVs = _shapeMesh.uv;

		if(eff.uvRecord != null){
			_shapeMesh.uv = eff.uvRecord;
		}
		
		return true;
	}
	
	/// <summary>
	/// Shape animation leaves an imported mesh unchanged.
	/// </summary>
	public override void setMeshParameters(){
	}
	
	public override void setMeshParameters(LeEffectAnimation ani){
	}
	
	public override void setUVParameters(Vector2 tiling, Vector2 offset){
		eff.effectObject.renderer.sharedMaterial.mainTextureScale = tiling;
		eff.effectObject.renderer.sharedMaterial.mainTextureOffset = offset;
	}
}
