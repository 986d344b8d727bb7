/*
 * Shrinks this object's horizontal scale to a fraction of the width recorded at Start and puts it
 * back at the local position recorded at Start, so it reads as a fill bar. setAmount relies on
 * Start having already run.
 */
using UnityEngine;

public class FillBar : MonoBehaviour {
    protected float fullWidth;
    protected Vector3 centerPosition;
    
    // Use this for initialization
    void Start () {
        centerPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z); 
        fullWidth = transform.localScale.x;
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    public void setAmount(float fraction) {
        Vector3 scale = transform.localScale;
        
        // Clamped to 0..1. With fullWidth 4, a fraction of 0.25 gives width 1, and 1.5 gives width
        // 4.
        if (fraction > 1.0f) {
            fraction = 1.0f;
        }
        else if (fraction < 0.0f) {
            fraction = 0.0f;
        }
        
        float newWidth = fullWidth * fraction;
        transform.localScale = new Vector3 (newWidth, scale.y, scale.z);
        transform.localPosition = new Vector3 (centerPosition.x, centerPosition.y, centerPosition.z);
        
    }
}
