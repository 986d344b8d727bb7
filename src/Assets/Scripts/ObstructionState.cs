/*
 * Turns the obstruction lists from eight directional Feelers into eight blocked flags, which the
 * query methods combine into surrounded, tight and touching tests and into a push-away vector. The
 * lists are fetched once in the constructor, and Update recomputes the flags from those same
 * lists. ToString draws the flags as a 3x3 grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstructionState {

	protected List<Thing> thingsUp;
	protected List<Thing> thingsDown;
	protected List<Thing> thingsRight;
	protected List<Thing> thingsLeft;
	protected List<Thing> thingsDownRight;
	protected List<Thing> thingsDownLeft;
	protected List<Thing> thingsUpRight;
	protected List<Thing> thingsUpLeft;
	
	public bool blockedUp;
	public bool blockedDown;
	public bool blockedLeft;
	public bool blockedRight;
	public bool blockedUpLeft;
	public bool blockedDownLeft;
	public bool blockedDownRight;
	public bool blockedUpRight;
	
	/// <summary>
	/// Feelers arrive clockwise from the top, and Update runs at the end so the flags are set
	/// before any query.
	/// </summary>
	public ObstructionState (Feeler topFeeler, Feeler topRightFeeler, Feeler rightFeeler, Feeler bottomRightFeeler, Feeler bottomFeeler, Feeler bottomLeftFeeler, Feeler leftFeeler, Feeler topLeftFeeler) {
		thingsUp = topFeeler.getObstructions();
		thingsRight = rightFeeler.getObstructions();
		thingsDown = bottomFeeler.getObstructions();
		thingsLeft = leftFeeler.getObstructions();
		thingsDownRight = bottomRightFeeler.getObstructions();
		thingsDownLeft = bottomLeftFeeler.getObstructions();
		thingsUpRight = topRightFeeler.getObstructions();
		thingsUpLeft = topLeftFeeler.getObstructions();
		
		Update ();
	}
	
	public void Update () {
		blockedUp = LooksWorrisome(thingsUp);
		blockedDown = LooksWorrisome(thingsDown);
		blockedLeft = LooksWorrisome(thingsLeft);
		blockedRight = LooksWorrisome(thingsRight);
		blockedUpLeft = LooksWorrisome(thingsUpLeft);
		blockedDownLeft = LooksWorrisome(thingsDownLeft);
		blockedDownRight = LooksWorrisome(thingsDownRight);
		blockedUpRight = LooksWorrisome(thingsUpRight);
	}
	
	public bool IsSurrounded () {
		return blockedRight && blockedLeft && blockedDown && blockedUp;
	}
	
	/// <summary>
	/// True when both ends of any line through the centre are blocked: left and right, up and down,
	/// or either diagonal pair.
	/// </summary>
	public bool IsTight () {
		return (blockedRight && blockedLeft) || (blockedDown && blockedUp) || (blockedUpRight && blockedDownLeft) || (blockedUpLeft && blockedDownRight);
	}
	
	public bool AgainstSomething () {
		return blockedRight || blockedLeft || blockedDown || blockedUp || blockedUpRight || blockedDownLeft || blockedUpLeft || blockedDownRight;
	}
	
	/// <summary>
	/// Each blocked side pushes one unit away from itself. A blocked corner pushes vertically only
	/// if neither up nor down is blocked, otherwise horizontally only if neither side is, e.g.
	/// blocked left plus up-left gives (1, -1).
	/// </summary>
	public Vector3 GetExpandVector () {
		float vecX = 0f;
		float vecY = 0f;
		
		if (blockedLeft)
			vecX++;
		if (blockedRight)
			vecX--;
		if (blockedUp)
			vecY--;
		if (blockedDown)
			vecY++;
		
		if (blockedUpLeft) {
			if (!blockedUp && !blockedDown)
				vecY --;
			else if (!blockedLeft && !blockedRight)
				vecX ++;
		}
		
		if (blockedUpRight) {
			if (!blockedUp && !blockedDown)
				vecY --;
			else if (!blockedLeft && !blockedRight)
				vecX --;
		}
		
		if (blockedDownLeft) {
			if (!blockedUp && !blockedDown)
				vecY ++;
			else if (!blockedLeft && !blockedRight)
				vecX ++;
		}
		
		if (blockedDownRight) {
			if (!blockedUp && !blockedDown)
				vecY ++;
			else if (!blockedLeft && !blockedRight)
				vecX --;
		}
		
		// Two corners can add to one axis, such as up-left and up-right giving y of -2, so limit
		// scales each component back to magnitude 1.
		return new Vector3 (limit (vecX), limit (vecY), 0); 
	}
	
	private float limit (float vec1) {
		float magnitude = Mathf.Abs (vec1);
		if (magnitude > 1f)
			vec1 /= magnitude;
		return vec1;
	}
	
	/// <summary>
	/// Null or empty lists, or lists holding only Things whose exists flag is cleared, count as
	/// clear.
	/// </summary>
	public static bool LooksWorrisome (List<Thing> things) {
		if (things != null && things.Count > 0) {
			foreach (Thing t in things) {
				if (t.exists)
					return true;
			}
		}
		return false;
	}
	
	public static bool LooksWorrisome (ObstructionState state) {
		return state.IsTight();
	}
	
	public override string ToString () {
		string str =
			printBool(blockedUpLeft)+printBool(blockedUp)+printBool(blockedUpRight)+"\n";
			str+=printBool(blockedLeft)+"-"+printBool(blockedRight)+"\n";
			str+=printBool(blockedDownLeft)+printBool(blockedDown)+printBool(blockedDownRight);
		return str;
	}
	
	private string printBool (bool b) {
		if (b)
			return "X";
		else
			return "O";
	}
}
