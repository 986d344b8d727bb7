/*
 * A rectangle that can be bitten along either axis, shrinking its scale and caching its edges as
 * bounds. When a bite leaves no width or height it notifies its Level and hides itself, and reset
 * restores the snapshot from setStartParameters and revives it.
 */
using UnityEngine;

public class Thing : MonoBehaviour {
	public float leftBound, rightBound, topBound, bottomBound;
	public ThingParameters startParams;
	public bool exists = true;
	public Level level;
	
	public static Vector3 right = Vector3.right;
	public static Vector3 left = Vector3.left;
	public static Vector3 up = Vector3.up;
	public static Vector3 down = Vector3.down;
	
	// Use this for initialization
	void Start () {
		setBounds();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public float biteLeft (float biteSize) {
		return receiveBite (biteSize, left, false);
	}
	public float biteRight (float biteSize) {
		return receiveBite (biteSize, right, false);
	}
	public float biteTop (float biteSize) {
		return receiveBite (biteSize, up, true);
	}
	public float biteBottom (float biteSize) {
		return receiveBite (biteSize, down, true);
	}
	
	/// <summary>
	/// Only the four exact axis vectors are recognised, so any other direction bites nothing and
	/// returns 0.
	/// </summary>
	public float biteIn (Vector3 direction, float size) {
		Debug.Log ("BITE");
		Debug.Log (size);
		Debug.Log (direction);
		if (direction == left)
			return biteLeft(size);
		else if (direction == right)
			return biteRight(size);
		else if (direction == up)
			return biteTop(size);
		else if (direction == down)
			return biteBottom(size);
		else {
			Debug.Log("Unknown bite direction!");
			return 0f;
		}	
	}
	
	/// <summary>
	/// Returns the area removed, which is bite depth times the other dimension before shrinking,
	/// e.g. 0.2 into a 1x3 Thing from the left returns 0.6 and leaves it 0.8 wide. The half-bite
	/// translate keeps the edge on the bite direction's side fixed.
	/// </summary>
	protected float receiveBite (float biteSize, Vector3 biteDirection, bool acrossX) {
		Debug.Log ("RECEIVED A BITE!");
		float biteAmt = 0f;
		Vector3 scaleDirection = biteDirection;
		if (acrossX) {
			biteAmt = biteSize * transform.localScale.x;
			// scaleDirection is flipped to non-negative so the subtraction always shrinks the
			// scale.
			if (biteDirection.y < 0)
				scaleDirection*=-1;
		} else {
			biteAmt = biteSize * transform.localScale.y;
			if (biteDirection.x < 0)
				scaleDirection*=-1;
		}
		transform.localScale = transform.localScale - (scaleDirection * biteSize);
		transform.Translate (biteDirection * biteSize * 0.5f);
		if (transform.localScale.x <= 0 || transform.localScale.y <= 0) {
			Debug.Log ("EATEN!");
			level.decrementThingsRemaining();
			getLost();
		} else {
			setBounds();
		}
		return biteAmt;
	}
	
	/// <summary>
	/// Clearing exists is what makes ObstructionState stop treating this Thing as an obstruction.
	/// </summary>
	public void getLost () {
		transform.Translate(0,0,500);
		enabled = false;
		renderer.enabled = false;
		exists = false;
	}
	
	public Vector2 getXBounds () {
		return new Vector2 (leftBound, rightBound);
	}
	public Vector2 getYBounds () {
		return new Vector2 (bottomBound, topBound);
	}
	public float getLeft() {
		return leftBound;
	}
	public float getRight() {
		return rightBound;
	}
	public float getTop() {
		return topBound;
	}
	public float getBottom() {
		return bottomBound;
	}
	
	/// <summary>
	/// Edges are position plus or minus half the scale, e.g. centre x 2 and scale x 1 give 1.5 and
	/// 2.5.
	/// </summary>
	protected void setBounds () {
		float centerX, halfX;
		float centerY, halfY;
		
		centerX = transform.localPosition.x;
		halfX = transform.localScale.x*0.5f;
		
		centerY = transform.localPosition.y;
		halfY = transform.localScale.y*0.5f;
		
		leftBound = centerX-halfX;
		rightBound = centerX+halfX;
		topBound = centerY+halfY;
		bottomBound = centerY-halfY;
	}
	
	public void setStartParameters() {
		startParams = new ThingParameters(this);
	}
	
	public void reset() {
		if (startParams != null) {
			startParams.applyTo(this);
			setBounds();
		}
		exists = true;
		enabled = true;
		renderer.enabled = true;
	}
}
