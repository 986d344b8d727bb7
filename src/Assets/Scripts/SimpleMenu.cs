using UnityEngine;

public class SimpleMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only the renderer is toggled. The object and this script stay active.
	/// </summary>
	public void show () {
		renderer.enabled = true;
	}
	
	public void hide () {
		renderer.enabled = false;
	}
}
