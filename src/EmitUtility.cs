/*
 * Walks a transform and every descendant depth-first, parent before children, adding each particle
 * system found to the list.
 */
using System.Collections;
using UnityEngine;

public class EmitUtility
{
	public EmitUtility() {	}
	public static void TravleChildForEmitter(Transform trans, ArrayList emitters)
	{
		if(trans.particleSystem!=null) {
			emitters.Add(trans.particleSystem);	
		}
		for(int i=0;i<trans.childCount;i++) {
			TravleChildForEmitter(trans.GetChild(i),emitters);	
		}
	}
}
