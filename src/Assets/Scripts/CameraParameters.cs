/*
 * Snapshots a camera's local position, local scale and orthographic size at construction, so
 * applyTo can later put the camera back into that state.
 */
using UnityEngine;

public class CameraParameters {

	private Vector3 pos, scale;
	private float orthScale;
	
	public CameraParameters (Camera camera) {
		pos = StartParameters.copyVector3(camera.transform.localPosition);
		scale = StartParameters.copyVector3(camera.transform.localScale);
		orthScale = camera.orthographicSize;
	}
	
	public void applyTo (Camera camera) {
		camera.transform.localPosition = StartParameters.copyVector3(pos);
		camera.transform.localScale = StartParameters.copyVector3(scale);
		camera.orthographicSize = orthScale;
	}
}
