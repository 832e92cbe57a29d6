/*
 * Replaces the cone with a spiral ribbon sampled at steps i=0..edgeNum, where i itself is the
 * curve parameter. The inner edge has radius radiusRate*i+startRadius, angle i*angleSpeed radians
 * and height raiseSpeed*i. The outer edge adds width to that radius. The ring layout and triangle
 * order match the base class. Both setMeshParameters overloads recompute positions only, from the
 * effect's or the animation's current values.
 */
using UnityEngine;

[System.Serializable]
public class LeEffectHelical : LeEffectCone  {
	
	public override bool buildMesh(LeEffect e){
		eff = e;
		_meshVertices = null;
		_meshTriangles = null;
		_meshNormals = null;
		_meshUVs = null;
	
		//segments of circle
		int n = eff.edgeNum;

		//set array length, we will reset end point of the start/end loop
		_meshVertices = new Vector3[(n+1) * 2];
		_meshTriangles = new int[n * 2 * 3];
		_meshNormals = new Vector3[(n+1) * 2];
		_meshUVs = new Vector2[(n+1) * 2];
				
		// Example: with radiusRate 0.1, startRadius 1, angleSpeed 0.5, raiseSpeed 0.2 and width
		// 0.3, the step i=2 gives an inner radius of 1.2 at 1 radian and z 0.4. The outer radius
		// is 1.5.
		for(int i = 0; i <= n ; i ++){
			float angle = i;
			
			float innerPositionX = (eff.radiusRate * angle + eff.startRadius) *Mathf.Cos(angle * eff.angleSpeed);
			float innerPositionY = (eff.radiusRate * angle + eff.startRadius) *Mathf.Sin(angle * eff.angleSpeed);
			float innerPositionZ = eff.raiseSpeed * angle;
		
			float outerPositionX = (eff.radiusRate * angle + eff.startRadius + eff.width) * Mathf.Cos(angle*eff.angleSpeed);
			float outerPositionY = (eff.radiusRate * angle + eff.startRadius + eff.width) *Mathf.Sin(angle * eff.angleSpeed);
			float outerPositionZ = eff.raiseSpeed * angle;

			//set the vertices
		
			_meshVertices[i] = new Vector3(innerPositionX, innerPositionY, innerPositionZ);

			_meshVertices[i + n + 1] = new Vector3(outerPositionX, outerPositionY, outerPositionZ);
			
			if(!eff.flipNormal){
				_meshNormals[i] = new Vector3(innerPositionX, innerPositionY, innerPositionZ);
				_meshNormals[i+n+1] = new Vector3(outerPositionX, outerPositionY, outerPositionZ);		
			}
			else {
				_meshNormals[i] = new Vector3(-innerPositionX, -innerPositionY, -innerPositionZ);
				_meshNormals[i+n+1] =new Vector3(-outerPositionX, -outerPositionY, -outerPositionZ);
			}
			
			//set the texture coordinates
			_meshUVs[i] = new Vector2(1.0f / (n) * (n - (angle)), 0.0f);
			_meshUVs[i+n+1] =  new Vector2(1.0f/ (n) * (n - (angle)), 1.0f / (n) * (n - (angle)));
			
		}
			
		//connect the vertices in order to generate triangles
		for(int i = 0; i < n; i ++){
			_meshTriangles[i*3] = i; 
			_meshTriangles[i*3+1] = i+1;
			_meshTriangles[i*3+2] = i + n + 1;
			
			_meshTriangles[i*3 + n*3] = i+n+1;
			_meshTriangles[i*3 + 2 + n*3] = i + 1 + n + 1;
			_meshTriangles[i*3 + 1 + n*3] = i + 1;				
		}

		//set the mesh information at last
		_shapeMesh.vertices = _meshVertices;
		_shapeMesh.triangles = _meshTriangles;
		_shapeMesh.normals = _meshNormals; 
		_shapeMesh.uv = _meshUVs;	
		return true;
		
	}
	
	/// <summary>
	/// Loops over the current eff.edgeNum, so it must match the size buildMesh allocated.
	/// </summary>
	public override void setMeshParameters(){
		float radiusRate = eff.radiusRate;
		float startRadius = eff.startRadius;
		float angleSpeed = eff.angleSpeed;
		float raiseSpeed = eff.raiseSpeed;
		float width = eff.width;
		
		for(int i = 0; i <= eff.edgeNum; i ++){
			float angle = i;
			
			float innerPositionX = (radiusRate * angle + startRadius) *Mathf.Cos(angle * angleSpeed);
			float innerPositionY = (radiusRate * angle + startRadius) *Mathf.Sin(angle * angleSpeed);
			float innerPositionZ = raiseSpeed * angle;
		
			float outerPositionX = (radiusRate * angle + startRadius + width) * Mathf.Cos(angle*angleSpeed);
			float outerPositionY = (radiusRate * angle + startRadius + width) *Mathf.Sin(angle * angleSpeed);
			float outerPositionZ = raiseSpeed * angle;
			
			_meshVertices[i] = new Vector3(innerPositionX,innerPositionY,innerPositionZ);
			_meshVertices[i+eff.edgeNum+1] = new Vector3(outerPositionX,outerPositionY,outerPositionZ);
		}
		_shapeMesh.vertices = _meshVertices;
	}
	
	/// <summary>
	/// Same formulas as above, driven by the animation's changing ribbon parameters.
	/// </summary>
	public override void setMeshParameters(LeEffectAnimation ani){
		float radiusRate = ani.radiusRate;
		float startRadius = ani.startRadius;
		float angleSpeed = ani.angleSpeed;
		float raiseSpeed = ani.raiseSpeed;
		float width = ani.width;
		
		for(int i = 0; i <= eff.edgeNum; i ++){
			float angle = i;
			
			float innerPositionX = (radiusRate * angle + startRadius) *Mathf.Cos(angle * angleSpeed);
			float innerPositionY = (radiusRate * angle + startRadius) *Mathf.Sin(angle * angleSpeed);
			float innerPositionZ = raiseSpeed * angle;
		
			float outerPositionX = (radiusRate * angle + startRadius + width) * Mathf.Cos(angle*angleSpeed);
			float outerPositionY = (radiusRate * angle + startRadius + width) *Mathf.Sin(angle * angleSpeed);
			float outerPositionZ = raiseSpeed * angle;
			
			_meshVertices[i] = new Vector3(innerPositionX,innerPositionY,innerPositionZ);
			_meshVertices[i+eff.edgeNum+1] = new Vector3(outerPositionX,outerPositionY,outerPositionZ);
		}
		_shapeMesh.vertices = _meshVertices;
	}
	
}
