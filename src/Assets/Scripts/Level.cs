/*
 * Holds a level's Things and counts the non-wall Things left, flagging finished once that count
 * drops below one. GameManager reads that flag to advance. The level also owns muck spawned during
 * play, so reset can destroy it. Start gathers allThings, and reset walks that array, so Start
 * must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour {
    public Thing[] outerWalls;
    
    public Thing[] allThings;
    
    public bool finished;
    public bool lastLevel;
    
    protected int thingsRemaining;
    
    private List<GameObject> freshMucks = new List<GameObject>();
    
    public float scale = 1f;
    
    public float zoom = 1f;
    
    // Use this for initialization
    void Start () {
        allThings = GetComponentsInChildren<Thing>();
        
        foreach (Thing thing in allThings) {
            thing.setStartParameters();
            thing.level = this;
        }
    }
    
    // Update is called once per frame
    void Update () {
        if (thingsRemaining < 1) {
            finished = true;
        }
    }
    
    /// <summary>
    /// Once this brings the count below one, the next Update sets finished.
    /// </summary>
    public void decrementThingsRemaining() {
        thingsRemaining--;
    }
    
    public void dropWalls() {
        foreach (Thing wall in outerWalls) {
            wall.getLost ();
        }
    }
    
    public void reset() {
        foreach (Thing thing in allThings) {
            thing.reset();
        }
        
        foreach (GameObject muck in freshMucks) {
            Destroy (muck );
        }
        
        // Outer walls are excluded: with 10 Things including 4 walls, six decrements are needed
        // before finished is set.
        thingsRemaining = allThings.Length - outerWalls.Length;
        finished = false;
    }
    

    /// <summary>
    /// The muck is a flat square (z scale 0.1) of the given side at pos. It is kept in freshMucks
    /// so reset can destroy it.
    /// </summary>
    public void makePoo (Vector3 pos, float size) {
        GameObject muck = (GameObject)Instantiate(GameManager.pooMuck);
        muck.transform.position = pos;
        muck.transform.localScale = new Vector3 (size, size, 0.1f);
        freshMucks.Add (muck);
    }
}
