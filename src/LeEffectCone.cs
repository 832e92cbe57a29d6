/*
 * Builds and reshapes an open tube mesh whose bottom and top radii may differ. It has two rings of
 * edgeNum+1 vertices: bottom at indices 0..n and top at n+1..2n+1. The last vertex of each ring
 * repeats the first at angle 2π, so u can run from 0 to 1 around the seam. buildMesh allocates the
 * arrays and writes vertices, normals, UVs and triangles. The setMeshParameters overloads only
 * rewrite positions in place from effect or animation values, so buildMesh must run first and
 * edgeNum must stay unchanged. Subclasses override these steps for helical and imported meshes.
 */
using UnityEngine;

[System.Serializable]
public class LeEffectCone {
	
	//the mesh we use	
	public Mesh _shapeMesh;
	// mesh information
	protected Vector3[] _meshVertices;
	/// <summary>
	/// These arrays are kept after buildMesh so later updates can change positions without
	/// reallocating.
	/// </summary>
	protected int[] _meshTriangles;
	protected Vector3[] _meshNormals;
	protected Vector2[] _meshUVs;
	
	/// <summary>
	/// Set by buildMesh; every other method reads the effect's settings through it.
	/// </summary>
	protected LeEffect eff;
	
	public virtual bool buildMesh(LeEffect e){
		eff = e;
		int n = eff.edgeNum;
		
		//initialize the mesh information
		_meshVertices = null;
		_meshTriangles = null;
		_meshNormals = null;
		_meshUVs = null;
			
		//set array length, we will reset end point of the start/end loop
		_meshVertices = new Vector3[n * 2 + 2];
		// 2n triangles of three indices each; for n=4 that is 10 vertices and 24 indices.
		_meshTriangles = new int[n * 2 * 3];
		_meshNormals = new Vector3[n * 2 + 2];
		_meshUVs = new Vector2[n * 2 + 2];
		// Angular step per segment; n=4 gives π/2.
		float angle = Mathf.PI * 2.0f / n;
		
		for(int i = 0; i <= n; i ++){
			//upper vertex location in xoy surface
			float topPositionX = eff.topRadius*Mathf.Cos(i*angle) ;
			float topPositionY = eff.topRadius*Mathf.Sin(i*angle) ;
			float topPositionZ;
			//lower vertex location in xoy surface
			float bottomPositionX = eff.bottomRadius*Mathf.Cos(i*angle) ;
			float bottomPositionY = eff.bottomRadius*Mathf.Sin(i*angle);
			float bottomPositionZ;
			
			//the location in z
			if(eff.centerPos == LeEffect.pos.start){
				topPositionZ = eff.height;//the upper circle
				bottomPositionZ = 0f;//the lower circle
			}	else if (eff.centerPos == LeEffect.pos.center){
				topPositionZ = eff.height /2;//the upper circle
				bottomPositionZ = -topPositionZ;//the lower circle		
			} else {
				topPositionZ = 0f;//the upper circle
				bottomPositionZ = -eff.height;//the lower circle					
			}       
			//set the vertices
			_meshVertices[i] = new Vector3(bottomPositionX, bottomPositionY, bottomPositionZ);
			_meshVertices[i+n+1] = new Vector3(topPositionX, topPositionY, topPositionZ);
			
			// Each normal is the vertex position vector itself, unnormalized, and it is negated
			// when flipNormal is set.
			if(!eff.flipNormal){
				_meshNormals[i] = new Vector3(bottomPositionX, bottomPositionY, bottomPositionZ);
				_meshNormals[i+n+1] = new Vector3(topPositionX, topPositionY, topPositionZ);		
			}
			else {
				_meshNormals[i] = new Vector3(-bottomPositionX, -bottomPositionY, -bottomPositionZ);
				_meshNormals[i+n+1] = new Vector3(-topPositionX, -topPositionY, -topPositionZ);
			}
			
			//set the texture coordinates
			_meshUVs[i] = new Vector2(1.0f / n * i, 1.0f);
			_meshUVs[i]+= eff.upDownOffset;
			_meshUVs[i+n+1] =  new Vector2(1.0f/ n * i, 0.0f);
		}

		//connect the vertices in order to generate triangles
		for(int i = 0; i < n; i ++){
			_meshTriangles[i*3] = i; 
			_meshTriangles[i*3+1] = i+1;
			_meshTriangles[i*3+2] = i + n + 1;
			
			_meshTriangles[i*3 + n*3] = i+n+1;
			_meshTriangles[i*3+2 + n*3] = i+1+n+1;
			_meshTriangles[i*3+1+ n*3] = i+1;		
		}
		
		//set the mesh information at last
		_shapeMesh.vertices = _meshVertices;
		_shapeMesh.triangles = _meshTriangles;
		_shapeMesh.normals = _meshNormals; 
		_shapeMesh.uv = _meshUVs;
		return true;
		
	}
	
	//record the uv data for future use
	public void recordUV(){
		// Stores a reference to the UV array, which LeEffectMesh later reapplies from
		// eff.uvRecord.
		eff.uvRecord = _meshUVs;
	}
	
	public virtual void setMeshParameters(){
		int n = eff.edgeNum;
		float topRadius = eff.topRadius;
		float bottomRadius = eff.bottomRadius;
		float height = eff.height;
		float angle = Mathf.PI * 2.0f / n;
		
		float _scaledBottomRadius;
		
		// With maintainScaling, the bottom radius follows the top radius; a top of 2 with
		// radiusScale 0.5 gives a bottom of 1.
		if(eff.maintainScaling){
			_scaledBottomRadius = topRadius * eff.radiusScale;
		}
		else{
			_scaledBottomRadius = bottomRadius;
		}

		for(int i = 0; i <= n; i ++){
			float topPositionX = topRadius*Mathf.Cos(i*angle) ;
			float topPositionY = topRadius*Mathf.Sin(i*angle) ;
			float topPositionZ;
			float bottomPositionX = _scaledBottomRadius*Mathf.Cos(i*angle) ;
			float bottomPositionY = _scaledBottomRadius*Mathf.Sin(i*angle);
			float bottomPositionZ;
			if(eff.centerPos == LeEffect.pos.start){
				topPositionZ = height;
				bottomPositionZ = 0f;
			}	else if (eff.centerPos == LeEffect.pos.center){
				topPositionZ = height /2;
				bottomPositionZ = -topPositionZ;			
			} else {
				topPositionZ = 0f;
				bottomPositionZ = -height;					
			}
			
			// Only positions change; the normals and UVs from buildMesh stay as they were.
			_meshVertices[i].x = bottomPositionX;
			_meshVertices[i].y = bottomPositionY;
			_meshVertices[i].z = bottomPositionZ;
			_meshVertices[i+n+1].x = topPositionX;
			_meshVertices[i+n+1].y = topPositionY;
			_meshVertices[i+n+1].z = topPositionZ;
		}
		_shapeMesh.vertices = _meshVertices;
	}
	
	/// <summary>
	/// Same reshaping as above, but taking radii and height from the animation's current values.
	/// </summary>
	public virtual void setMeshParameters(LeEffectAnimation ani){
		int n = eff.edgeNum;
		float topRadius = ani.topRadius;
		float bottomRadius = ani.bottomRadius;
		float height = ani.height;
		float angle = Mathf.PI * 2.0f / n;
		
		float _scaledBottomRadius;
		
		if(eff.maintainScaling){
			_scaledBottomRadius = topRadius * eff.radiusScale;
		}
		else{
			_scaledBottomRadius = bottomRadius;
		}

		for(int i = 0; i <= n; i ++){
			float topPositionX = topRadius*Mathf.Cos(i*angle) ;
			float topPositionY = topRadius*Mathf.Sin(i*angle) ;
			float topPositionZ;
			float bottomPositionX = _scaledBottomRadius*Mathf.Cos(i*angle) ;
			float bottomPositionY = _scaledBottomRadius*Mathf.Sin(i*angle);
			float bottomPositionZ;
			if(eff.centerPos == LeEffect.pos.start){
				topPositionZ = height;
				bottomPositionZ = 0f;
			}	else if (eff.centerPos == LeEffect.pos.center){
				topPositionZ = height /2;
				bottomPositionZ = -topPositionZ;			
			} else {
				topPositionZ = 0f;
				bottomPositionZ = -height;					
			}
			
			_meshVertices[i].x = bottomPositionX;
			_meshVertices[i].y = bottomPositionY;
			_meshVertices[i].z = bottomPositionZ;
			_meshVertices[i+n+1].x = topPositionX;
			_meshVertices[i+n+1].y = topPositionY;
			_meshVertices[i+n+1].z = topPositionZ;
		}
		_shapeMesh.vertices = _meshVertices;
	}
	
	/// <summary>
	/// Writes to the shared material, so every renderer using that material sees the change.
	/// </summary>
	public virtual void setUVParameters(Vector2 tiling, Vector2 offset){
		eff.renderer.sharedMaterial.mainTextureScale = tiling;
		eff.renderer.sharedMaterial.mainTextureOffset = offset;
	}
}
