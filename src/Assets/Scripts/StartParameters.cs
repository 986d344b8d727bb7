/*
 * Holds copyVector3, the helper the parameter snapshots use to duplicate vectors.
 */
using UnityEngine;

public class StartParameters {
	private Transform initialTransform;
	
	public StartParameters () {
		
	}
	
	public static Vector3 copyVector3 (Vector3 vec) {
		return new Vector3 (vec.x, vec.y, vec.z);
	}
}
