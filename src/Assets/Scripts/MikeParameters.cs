/*
 * Captures a Mike's movement, fattening, bowel and hunger values plus its local position and scale
 * when constructed, and applyTo writes every one of them back, so a Mike can be returned to the
 * state it had at capture time.
 */
using UnityEngine;

public class MikeParameters {
	public float moveIncrement, moveSpeed;
	public float fattenProgress, fattenLevel;
	public float bowelContents, bowelVolume;
	public float hungerMax, hungerLevel, hungerDecrementPerSecond, hungerDecrementPerMove;
	
	private Vector3 pos, scale;
	
	public MikeParameters (Mike mike) {
		moveIncrement = mike.moveIncrement;
		moveSpeed = mike.moveSpeed;
		fattenProgress = mike.fattenProgress;
		fattenLevel = mike.fattenLevel;
		bowelContents = mike.bowelContents;
		bowelVolume = mike.bowelVolume;
		hungerMax = mike.hungerMax;
		hungerLevel = mike.hungerLevel;
		hungerDecrementPerSecond = mike.hungerDecrementPerSecond;
		hungerDecrementPerMove = mike.hungerDecrementPerMove;
		// Only position and scale are private, so other code can adjust just the numeric settings
		// between capture and applyTo.
		pos = StartParameters.copyVector3(mike.transform.localPosition);
		scale = StartParameters.copyVector3(mike.transform.localScale);
	}
	
	public void applyTo (Mike mike) {
		mike.moveIncrement = moveIncrement;
		mike.moveSpeed = moveSpeed;
		mike.fattenProgress = fattenProgress;
		mike.fattenLevel = fattenLevel;
		mike.bowelContents = bowelContents;
		mike.bowelVolume = bowelVolume;
		mike.hungerMax = hungerMax;
		mike.hungerLevel = hungerLevel;
		mike.hungerDecrementPerSecond = hungerDecrementPerSecond;
		mike.hungerDecrementPerMove = hungerDecrementPerMove;
		mike.transform.localPosition = StartParameters.copyVector3(pos);
		mike.transform.localScale = StartParameters.copyVector3(scale);
	}
}
