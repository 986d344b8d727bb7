/*
 * Tracks which Thing components currently overlap this object's trigger collider. Each one is
 * added on trigger enter and removed on exit, and the live list is handed out so a caller can
 * check for blockers on one side. Colliders that carry no Thing are only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Feeler: MonoBehaviour {
    public bool debugLoud;
    public List<Thing> obstructions = new List<Thing>();
    
    void OnTriggerEnter(Collider otherCollider) {
        if (debugLoud) {
            Debug.Log ("OnTriggerEnter");
        }
        Thing t = otherCollider.gameObject.GetComponent<Thing>();
        if (t != null) {
            if (debugLoud) {
                Debug.Log (t);
            }
            // A Thing that enters twice without exiting is listed twice; each exit's Remove takes
            // out just one entry.
            obstructions.Add (t);
            Debug.Log (obstructions.Count.ToString() );
        }
        else{
            Debug.Log ("overlapped a non-thing.");
        }
        
    }
    
    void OnTriggerExit(Collider otherCollider) {
        if (debugLoud) {
            Debug.Log ("OnTriggerExit");
        }
        Thing t = otherCollider.gameObject.GetComponent<Thing>();
        if (t != null) {
            if (debugLoud) {
                Debug.Log (t);
            }
            obstructions.Remove (t);
            Debug.Log (obstructions.Count.ToString() );
        }
        else{
            Debug.Log ("ceased to overlap a non-thing.");
        }
        
    }
    
    /// <summary>
    /// Returns the field itself rather than a copy, so the caller sees later enters and exits.
    /// </summary>
    public List<Thing> getObstructions() {
        return obstructions;
    }
    
}
