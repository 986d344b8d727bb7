/*
 * Records a Thing's local position and scale when built and writes them back in applyTo, which
 * Thing.reset uses.
 */
using UnityEngine;

public class ThingParameters {

	private Vector3 pos, scale;
	
	public ThingParameters (Thing thing) {
		pos = StartParameters.copyVector3(thing.transform.localPosition);
		scale = StartParameters.copyVector3(thing.transform.localScale);
	}
	
	public void applyTo (Thing thing) {
		thing.transform.localPosition = StartParameters.copyVector3(pos);
		thing.transform.localScale = StartParameters.copyVector3(scale);
	}
}
