/*
 * Forwards a fill fraction to a child FillBar, deferring the push to the next Update after the
 * amount or maximum changes.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour {

	private FillBar bar;
	private float fillAmt, fillMax = 1f;
	private bool needsRefresh;
	
	// Use this for initialization
	void Start () {
		bar = GetComponentInChildren<FillBar>();
		needsRefresh = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (needsRefresh) {
			Refresh ();
			needsRefresh = false;
		}
	}
	
	public void UpdateAmount (float amt) {
		fillAmt = amt;
		needsRefresh = true;
	}
	
	public void UpdateMax (float max) {
		fillMax = max;
		needsRefresh = true;
	}
	
	public void Refresh () {
		// fillMax starts at 1, so an amount of 0.5 with no max set gives 0.5.
		bar.setAmount (fillAmt / fillMax);
	}
}
