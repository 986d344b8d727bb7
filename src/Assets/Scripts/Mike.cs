/*
 * Moves a grid-stepping player block from axis input, eats Things it walks into when they fit
 * within its width, and grows as it eats. LateUpdate reads input and refreshes the eight-feeler
 * ObstructionState. It then does one of three things: counts down frameWait, performs a pending
 * fatten, or applies hunger, turns input into whole-step advancements and acts on them. Eating
 * fills the hunger, bowel and fatten meters. A full bowel drops muck into the current level, and
 * enough fatten progress triggers Expand. Death only sets dead, which GameManager watches.
 */
using UnityEngine;

public class Mike : MonoBehaviour {
    public Feeler leftFeeler;
    public Feeler rightFeeler;
    public Feeler topFeeler;
    public Feeler bottomFeeler;
    public Feeler bottomLeftFeeler;
    public Feeler bottomRightFeeler;
    public Feeler topLeftFeeler;
    public Feeler topRightFeeler;
    
    public AudioClip eatSound;
    public AudioClip moveSound;
    public AudioClip dieSound;
    public AudioClip fattenSound;
    public AudioClip excreteSound;
    
    public AudioSource soundMouth;
    
    public float moveIncrement = 1f;
    
    /// <summary>
    /// A step is emitted each time accumulated input times seconds reaches this value. With 0.25
    /// and full input that is about four steps a second, or eight with Shift held.
    /// </summary>
    public float  moveSpeed = 1f;  // allowed moves per second
    
    public bool fattening;
    public float fattenProgress;
    public float fattenLevel;
    
    public float bowelContents;
    public float bowelVolume;
    public const float BLADDER_PERCENT = 0.3f;
    public const float BOWEL_RELIEF = 0.4f;
    
    public bool dead;
    public const bool ENABLE_BLADDER_BURST = false;
    public const bool ENABLE_HUNGER = true;
    public const float WASTE_SPREAD = 2f;
    
    /// <summary>
    /// Frames for LateUpdate to skip. Ingest sets 2 before a fatten, and GameManager will not
    /// change level until it is back to 0.
    /// </summary>
    public int frameWait;
    
    protected System.Collections.Generic.List<Thing> overlaps = new System.Collections.Generic.List<Thing>();
    
    public float hungerMax = 12f;
    public float hungerLevel = 12f;
    public float hungerDecrementPerSecond = 0.2f;
    public float hungerDecrementPerMove = 0.11f;
    public const float EAT_FULLFILLMENT = 1f;
    public const float SUPERFULL_BUFFER = 1f;
    
    public const float LOCAL_MIKE_SIZE = 1f;
    
    /// <summary>
    /// Feelers are made 95% as thick as one move step, measured in world units.
    /// </summary>
    public const float FEELER_TO_MOVEMENT_RATIO = 0.95f;
    public const float FATTENING_REQUIREMENT = 0.3f;
    
    /// <summary>
    /// Per-axis accumulators that moveOnAxis reads and writes by reference.
    /// </summary>
    protected Vector2 moveProgress;
    
    protected float xInputNow;
    protected float xInputPrev;
    
    protected float yInputNow;
    protected float yInputPrev;
    
    protected float xAdvancement = 0;
    protected float yAdvancement = 0;
    
    protected bool eating;
    
    protected ObstructionState surroundings;
    
    protected MikeParameters startParams;
    
    // Use this for initialization
    void Start () {
        SetFattenLevel ();
        
        // Feelers are passed clockwise, starting from the top.
        surroundings = new ObstructionState (topFeeler, topRightFeeler, rightFeeler, bottomRightFeeler, bottomFeeler, bottomLeftFeeler, leftFeeler, topLeftFeeler);
        
        // Dividing by the current scale turns world thickness into local units. With moveIncrement
        // 1 and scale 2 this gives 0.475 local, which is 0.95 world.
        float feelerUnit = moveIncrement*FEELER_TO_MOVEMENT_RATIO/transform.localScale.x;
        
        scaleVerticalFeeler (leftFeeler, feelerUnit, -1);
        scaleVerticalFeeler (rightFeeler, feelerUnit, 1);
        scaleHorizontalFeeler (bottomFeeler, feelerUnit, -1);
        scaleHorizontalFeeler (topFeeler, feelerUnit, 1);
        
        scaleDiagonalFeeler (bottomLeftFeeler, feelerUnit, -1, -1);
        scaleDiagonalFeeler (bottomRightFeeler, feelerUnit, 1, -1);
        scaleDiagonalFeeler (topLeftFeeler, feelerUnit, -1, 1);
        scaleDiagonalFeeler (topRightFeeler, feelerUnit, 1, 1);
        
        setStartParameters();
    }
    
    /// <summary>
    /// The previous-input fields are updated on every frame, even when dead or waiting, so
    /// moveOnAxis can spot the frame a key is first pressed.
    /// </summary>
    void LateUpdate () {
        xInputNow = Input.GetAxis ("Horizontal");
        yInputNow = Input.GetAxis ("Vertical");
        
        eating = false;
        
        surroundings.Update ();
        
        if (!dead) {

            if (frameWait > 0) {
                frameWait--;
            }
            else if (fattening) {
                Fatten ();
                fattening = false;
            }
            else {
                GetHungry (hungerDecrementPerSecond * Time.deltaTime);
                InputMove (xInputNow, yInputNow, Time.deltaTime);
                Act ();
            }
        }
        
        xInputPrev = xInputNow;
        yInputPrev = yInputNow;

    }
    
    /// <summary>
    /// Any Thing entering Mike's own trigger kills him at once through SqueezeBurst.
    /// </summary>
    void OnTriggerEnter(Collider thingCollider) {
        Thing thing = thingCollider.gameObject.GetComponent<Thing>();
        if (thing != null) {
            overlaps.Add (thing);
            SqueezeBurst ();
        }
        else{
            Debug.Log ("overlapped a non-thing.");
        }
        
    }
    
    void OnTriggerExit(Collider thingCollider) {
        Debug.Log ("OnTriggerExit");
        Thing thing = thingCollider.gameObject.GetComponent<Thing>();
        if (thing != null) {
            Debug.Log (thing);
            overlaps.Remove (thing);
            Debug.Log (overlaps.Count.ToString() );
        }
        else{
            Debug.Log ("ceased to overlap a non-thing.");
        }
        
    }
    
    /// <summary>
    /// Each axis is limited to at most one moveIncrement per frame, whatever moveOnAxis returns.
    /// </summary>
    void InputMove(float xInput, float yInput, float dur) {
        xAdvancement = fixedIncrement (moveOnAxis (xInput, dur, ref moveProgress.x, xInputPrev) );
        yAdvancement = fixedIncrement (moveOnAxis (yInput, dur, ref moveProgress.y, yInputPrev) );
    }
    
    float fixedIncrement(float val) {
        if (val > moveIncrement) {
            return moveIncrement;
        }
        else if (val < -moveIncrement) {
            return -moveIncrement;
        }
        else {
            return val;
        }
    }
    
    /// <summary>
    /// Held input adds input*dur to progress, Shift adds it a second time, and releasing the axis
    /// resets progress to 0. On the first pressed frame progress jumps to ±moveSpeed, so a tap
    /// steps immediately. Whole multiples of moveSpeed are then taken out (truncated toward zero)
    /// and returned as steps. Example: moveSpeed 0.25, input 1, dur 0.1 gives progress 0.1, then
    /// 0.2, then 0.3. That third frame returns one moveIncrement and leaves 0.05.
    /// </summary>
    protected float moveOnAxis(float input, float dur, ref float progress, float previousInput) {
        if (input != 0) {
            progress = progress + ( input * dur );
        }
        else {
            progress = 0;
        }
        
        if (Input.GetKey(KeyCode.LeftShift)
          ||Input.GetKey(KeyCode.RightShift)) {
            
            progress = progress + ( input * dur );
        }
        
        
        if ( previousInput == 0
            && input != 0 ) {
            progress = Mathf.Sign(input) * moveSpeed;
        }
        
        float val = (int) (progress / moveSpeed);
        if (val != 0 ) {
            progress = progress - (val*moveSpeed);
        }
        return val*moveIncrement;
    }
    
    /// <summary>
    /// Horizontal input wins: when both axes advance, the x-side feeler list replaces the y one,
    /// and Move drops the y amount. If that feeler touches any Things, all of them must fit the
    /// mouth or the move is cancelled. Otherwise Mike moves first and then eats the Things captured
    /// before the move.
    /// </summary>
    void Act() {
        System.Collections.Generic.List<Thing> things = null;
        bool stuck = false;
        bool attemptMove = false;
        
        if (yAdvancement > 0) {
            things = topFeeler.getObstructions();
            Debug.Log ("wanna go up.");
            attemptMove = true;
        }
        else if (yAdvancement < 0) {
            things = bottomFeeler.getObstructions();
            Debug.Log ("wanna go down.");
            attemptMove = true;
        }
        if (xAdvancement > 0) {
            things = rightFeeler.getObstructions();
            Debug.Log ("wanna go right.");
            attemptMove = true;
        }
        else if (xAdvancement < 0) {
            things = leftFeeler.getObstructions();
            Debug.Log ("wanna go left.");
            attemptMove = true;
        }
        
        if ( attemptMove
            && things != null && things.Count > 0 ) {
            Debug.Log ("things to eat?");
            Debug.Log (things.Count.ToString() );
            
            if (TryToEat(things)) {
                eating = true;
            }
            else {
                eating = false;
                stuck = true;
                attemptMove = false;
            }
        }
        
        if (attemptMove && !stuck) {
            Move (xAdvancement, xAdvancement != 0 ? 0 : yAdvancement);
            if (eating) {
                Eat (things);
            }
            else {
                soundMouth.PlayOneShot(moveSound, 0.75F);
            }
        }
        else {
            if (stuck) {
                Debug.Log ("blocked.");
            }
        }
        
    }
    
    /// <summary>
    /// Every step costs hungerDecrementPerMove, on top of the per-second drain.
    /// </summary>
    void Move (float xAmt, float yAmt) {
        transform.Translate(xAmt, yAmt, 0);
        GetHungry (hungerDecrementPerMove);
    }
    
    void GetHungry (float amt) {
        hungerLevel -= amt;
        if (hungerLevel <= 0) {
            Starve ();
        }
    }
    
    /// <summary>
    /// The mouth is Mike's extent across the direction of travel: y extent when moving
    /// horizontally, x extent when moving vertically. A single Thing that does not fit blocks the
    /// whole bite. An empty list returns true.
    /// </summary>
    bool TryToEat(System.Collections.Generic.List<Thing> things) {
        bool success = true;
        
        bool verticalEat = xAdvancement != 0;
        
        // only want to eat stuff if we can fit the whole thing into our mouth
        Vector2 myBounds;
        if (verticalEat) {
            myBounds = new Vector2 (transform.localPosition.y
                                    - transform.localScale.y*0.5f,
                                    transform.localPosition.y
                                    + transform.localScale.y*0.5f);
        }
        else {
            myBounds = new Vector2 (transform.localPosition.x
                                    - transform.localScale.x*0.5f,
                                    transform.localPosition.x
                                    + transform.localScale.x*0.5f);
        }
        
        foreach (Thing thing in things) {
            Vector2 thingBounds;
            if (verticalEat) {
                thingBounds = thing.getYBounds();
            }
            else {
                thingBounds = thing.getXBounds();
            }
                
            if (!FitsIn(myBounds, thingBounds)) {
                success = false;
                break;
            }
        }
        return success;
    }

    /// <summary>
    /// Both vectors hold (low edge, high edge), and the thing must lie strictly inside. Mouth (-1,
    /// 1) fits thing (-0.5, 0.5) but not thing (-1, 0.5), because equal edges fail.
    /// </summary>
    public bool FitsIn (Vector2 mouthBounds, Vector2 thingBounds) {
        Debug.Log ("can i eat? " + mouthBounds.x + ", " + mouthBounds.y
            + " v. " + thingBounds.x + ", " + thingBounds.y);
        if (mouthBounds.x < thingBounds.x &&
            mouthBounds.y > thingBounds.y ) {
            return true;
        }
        else {
            return false;
        }

    }
    
    /// <summary>
    /// The direction is chosen with x first, matching Act's choice, and the values returned by each
    /// biteIn call are summed as the eaten volume.
    /// </summary>
    void Eat (System.Collections.Generic.List<Thing> things) {
        Vector3 moveDir = Vector3.zero;
        float volume = 0;
        Debug.Log ("eating...");
        soundMouth.PlayOneShot(eatSound, 0.75F);
        
        if (xAdvancement > 0) {
            moveDir = Thing.right;
        }
        else if (xAdvancement < 0) {
            moveDir = Thing.left;
        }
        else if (yAdvancement > 0) {
            moveDir = Thing.up;
        }
        else if (yAdvancement < 0) {
            moveDir = Thing.down;
        }
        else {
            Debug.Log ("WARNING: not moving. should not be able to eat!");
        }
        
        foreach (Thing thing in things) {
            volume += thing.biteIn (moveDir, moveIncrement);
        }
        
        Ingest (volume);
        
    }
    
    /// <summary>
    /// Hunger gain scales with volume relative to fattenLevel. With fattenLevel 2.7, hungerMax 12
    /// and volume 0.9, hunger rises by 4 and is capped at 13. A full bowel takes priority over
    /// fattening in the same bite. Fatten progress is kept, though, so a later Ingest can still
    /// trigger growth. Setting frameWait to 2 delays the fatten by two frames.
    /// </summary>
    void Ingest (float volume) {
        Debug.Log ("Ingest!");
        

        hungerLevel += volume / fattenLevel * hungerMax * EAT_FULLFILLMENT;
        if (hungerLevel > hungerMax + SUPERFULL_BUFFER) {
            hungerLevel = hungerMax + SUPERFULL_BUFFER;
        }

        bowelContents += volume;

        fattenProgress += volume;
        
        if (bowelContents >= bowelVolume) {
            MakePoo (1f);
        }
        else if (fattenProgress >= fattenLevel) {
            fattening = true;
            frameWait = 2;
        }
    }
    
    /// <summary>
    /// Grows both axes by fattenAmt. The new feeler thickness is computed from the grown x scale.
    /// When against something, the block also shifts by half the growth along the vector
    /// surroundings supplies; otherwise it grows evenly about its centre. Expand(0) only refits the
    /// feelers.
    /// </summary>
    public void Expand(float fattenAmt) {
        float feelerUnit;
        Vector3 expandDir = Vector3.zero;
        Debug.Log ("Expand.");
        if (surroundings != null && surroundings.AgainstSomething()) {
            Debug.Log ("against something.");
            expandDir = surroundings.GetExpandVector();
            
        }
        
        Debug.Log (expandDir.ToString() );
        
        feelerUnit = moveIncrement * FEELER_TO_MOVEMENT_RATIO / (transform.localScale.x + fattenAmt);
        
        transform.localScale = transform.localScale + new Vector3 (fattenAmt, fattenAmt, 0);  // fatten me up!
        
        transform.Translate (expandDir * fattenAmt * 0.5f);
        
        scaleVerticalFeeler (leftFeeler, feelerUnit, -1);
        scaleVerticalFeeler (rightFeeler, feelerUnit, 1);
        scaleHorizontalFeeler (bottomFeeler, feelerUnit, -1);
        scaleHorizontalFeeler (topFeeler, feelerUnit, 1);
        
        scaleDiagonalFeeler (bottomLeftFeeler, feelerUnit, -1, -1);
        scaleDiagonalFeeler (bottomRightFeeler, feelerUnit, 1, -1);
        scaleDiagonalFeeler (topLeftFeeler, feelerUnit, -1, 1);
        scaleDiagonalFeeler (topRightFeeler, feelerUnit, 1, 1);
    }
    
    /// <summary>
    /// Excess progress carries over. SetFattenLevel runs after Expand so the thresholds use the new
    /// size: scale 1 to 3 takes bowelVolume from 0.3 to 2.7 and fattenLevel from 2.7 to 7.5.
    /// </summary>
    void Fatten () {
        print ("FATTEN!");
        Expand(getFattenAmount());
        fattenProgress -= fattenLevel;
        SetFattenLevel();
        fattening = false;
        if (fattenSound != null) {
            soundMouth.PlayOneShot (fattenSound);
        }
    }
    
    void MakePoo (float size) {
        // The muck's side is the body width plus a step on each side: width 1 with moveIncrement 1
        // gives side 3.
        GameManager.currentLevel.makePoo (transform.localPosition, (transform.localScale.x + moveIncrement*2 )* size );
        // Only one bowel's worth is removed, so an overfull bowel stays partly full.
        bowelContents -= bowelVolume*size;
        if (excreteSound != null) {
            soundMouth.PlayOneShot (excreteSound);
        }
    }
    
    /// <summary>
    /// The feeler's inner edge sits 0.5 local units from centre. With amt 0.475 its centre is at
    /// 0.7375 and it spans 0.5 to 0.975 on the shifted side.
    /// </summary>
    void scaleHorizontalFeeler (Feeler feeler, float amt, float transformShift) {
        feeler.transform.localScale = new Vector3 (
            feeler.transform.localScale.x, amt,
            1);
        feeler.transform.localPosition = new Vector3 (
            0,
            (1+amt)*0.5f*transformShift,
            0);
    }
    
    void scaleVerticalFeeler (Feeler feeler, float amt, float transformShift) {
        feeler.transform.localScale = new Vector3(
            amt, feeler.transform.localScale.y,
            1);
        feeler.transform.localPosition = new Vector3(
            (1+amt)*0.5f*transformShift,
            0,
            0);
    }
    
    /// <summary>
    /// A square of side amt whose inner corner touches (±0.5, ±0.5).
    /// </summary>
    void scaleDiagonalFeeler (Feeler feeler, float amt, float shiftX, float shiftY) {
        feeler.transform.localScale = new Vector3 (
            amt, amt,
            1);
        feeler.transform.localPosition = new Vector3 (
            (1+amt)*0.5f*shiftX,
            (1+amt)*0.5f*shiftY,
            0
            );
    }
    
    float getFattenAmount () {
        return moveIncrement * 2f;
    }
    
    /// <summary>
    /// bowelVolume is 30% of the current area. fattenLevel is 30% of the area after the next
    /// growth: scale 1 with growth 2 gives 0.3 and 2.7.
    /// </summary>
    void SetFattenLevel() {
        float incr = getFattenAmount(); // fatten amount for next expansion.
        bowelVolume = transform.localScale.x * transform.localScale.y * BLADDER_PERCENT;
        fattenLevel = (transform.localScale.x + incr)*(transform.localScale.y + incr) * BLADDER_PERCENT;
    }
    
    void Starve() {
        Debug.Log ("STARVED!");
        Die ();
    }

    void Burst() {
        Debug.Log ("BURST!");
        Die ();
    }
    
    /// <summary>
    /// Every overlapping Thing is tinted red before dying.
    /// </summary>
    void SqueezeBurst() {
        Debug.Log ("SQUEEZE BURST!");
        Debug.Log (surroundings.ToString ());
        foreach (Thing thing in overlaps) {
            thing.renderer.material.color = new Color (1,0,0.01f,1);
        }
        Die ();
    }
    
    /// <summary>
    /// Position and width are truncated toward zero to multiples of scale. With scale 2, x 5.3
    /// becomes 4 and -3 becomes -2. The y scale is forced equal to x. moveIncrement is rebuilt from
    /// the start snapshot, so setStartParameters must have run first.
    /// </summary>
    public void SetScale (float scale) {
        float newX = roundToScale (transform.localPosition.x, scale);
        float newY = roundToScale (transform.localPosition.y, scale);
        transform.localPosition = new Vector3 (newX, newY, transform.localPosition.z);
        newX = roundToScale (transform.localScale.x, scale);
        transform.localScale = new Vector3 (newX, newX, transform.localScale.z);
        moveIncrement = startParams.moveIncrement * scale;
        Expand (0);
    }

    float roundToScale (float val, float scale) {
        return ( (int)(val / scale) ) * scale;
    }
    
    /// <summary>
    /// Setting dead stops all of LateUpdate's actions; GameManager checks it to end the game.
    /// </summary>
    void Die () {
        soundMouth.PlayOneShot(dieSound);
        dead = true;
    }
    
    public void setStartParameters () {
        startParams = new MikeParameters (this);
    }
    
    /// <summary>
    /// Clearing the previous inputs makes the first key held after a restart count as a fresh
    /// press.
    /// </summary>
    public void reset () {
        xInputNow = 0;
        xInputPrev = 0;
        yInputNow = 0;
        yInputPrev = 0;
        if (startParams != null) {
            startParams.applyTo (this);
        }
        
        dead = false;
        fattening = false;
        frameWait = 0;
    }
}
