/*
 * Runs the game's state machine. Each frame Update dispatches on the static currentState to a
 * handler, and transitions happen through methods that set the state and enable or disable Mike.
 * From the main menu or game over, restartGame resets every level and the cameras, then startGame
 * enters the first level instantly. During play, a finished level leads to the next one through a
 * stepped camera zoom, after which Mike is rescaled and play resumes. Static fields let Mike and
 * Level reach the current level and the muck prefab.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static float gridUnit = 1f;

    public static Mike player;
    
    /// <summary>
    /// The zoom runs five interpolated steps from the previous level's zoom, then one final step
    /// that lands exactly on the new zoom.
    /// </summary>
    private const int ZOOM_STEPS = 5;
    
    /// <summary>
    /// Steps are spaced this far apart, so a full zoom takes about 2.5 seconds.
    /// </summary>
    private const float SECONDS_PER_ZOOM_STEP = 0.5f;
    
    public enum GameState
    {
        Init,
        MainMenu,
        Play,
        Pause,
        ZoomingOut,
        GameOver
    }; 
    
    /// <summary>
    /// Starts at Init, so the first Update calls init, which moves on to MainMenu.
    /// </summary>
    public static GameState currentState = GameState.Init;
    public static Level currentLevel = null;
    public static Level previousLevel = null;
    
    public static GameObject pooMuck;
    
    public Mike mike;
    
    public Camera[] gameCameras;
    /// <summary>
    /// Built in Start with one entry per game camera, in the same order; resetCamera depends on
    /// that index alignment.
    /// </summary>
    public CameraParameters[] camSettings;
    public Camera guiCamera;
    
    public StatusBar hungerBar;
    public StatusBar bowelBar;
    public StatusBar fattenBar;
    
    public SimpleMenu mainMenu;
    public SimpleMenu gameOverMenu;
    public SimpleMenu pauseMenu;
    
    public AudioClip pauseSound;
    public AudioClip zoomSound;
    
    public GameObject mikeMuckPrefab; // prefab to become poo
    
    public Level[] levels; // store levels in order
    public int levelIndex; // keep track of which level we are in.
    
    /// <summary>
    /// Countdown to the next zoom step. Overshoot below zero carries into the next interval.
    /// </summary>
    public float timeRemaining;
    public int zoomStep = 0;
    
    // Use this for initialization
    void Start () {
        int i = 0;
        
        player = mike;
        pooMuck = mikeMuckPrefab;
        
        // Captures Mike's current values as the snapshot that Mike.reset restores on every
        // restart.
        mike.setStartParameters();
        // Disabled so Mike's per-frame LateUpdate does nothing until a game starts.
        mike.enabled = false;
        
        gameOverMenu.hide();
        pauseMenu.hide();
        
        hungerBar.transform.Translate (0, 0, 25);
        bowelBar.transform.Translate (0, 0, 25);
        fattenBar.transform.Translate (0, 0, 25);
        
        i = 0;
        camSettings = new CameraParameters[gameCameras.Length];
        foreach (Camera cam in gameCameras)
        {
            camSettings[i] = new CameraParameters(cam);
            i++;
        }
    }
    
    /// <summary>
    /// Runs once: openMainMenu changes the state away from Init.
    /// </summary>
    void init(){
        clearBars ();
        openMainMenu();
    }
    
    // Update is called once per frame
    void Update () {
        switch (currentState) {
            case GameState.Init:
                init ();
                break;
            case GameState.Play:
                updateGame();
                break;
            case GameState.Pause:
                updatePause();
                break;
            case GameState.ZoomingOut:
                updateZoom();
                break;
            case GameState.GameOver:
                updateGameOver();
                break;    
            case GameState.MainMenu:
                updateMainMenu();
                break;
            default:
                Debug.Log ("Unknown GameState!");
                break;
        }
    }
    
    /// <summary>
    /// Refreshes the bars from Mike, then checks death, the pause key and level completion, in that
    /// priority order. Advancing waits until Mike is neither fattening nor counting down frameWait,
    /// so a pending growth finishes first. On the last level nothing advances. Instead hunger drain
    /// per second rises by 0.5 for each second played, so starvation comes ever sooner.
    /// </summary>
    void updateGame() {
        hungerBar.UpdateAmount(mike.hungerLevel);
        hungerBar.UpdateMax (mike.hungerMax);
        bowelBar.UpdateAmount(mike.bowelContents);
        bowelBar.UpdateMax (mike.bowelVolume);
        fattenBar.UpdateAmount(mike.fattenProgress);
        fattenBar.UpdateMax (mike.fattenLevel);
        
        if (mike.dead) {
            gameOver();
        }
        else if (Input.GetKeyDown(KeyCode.P)) {
            pauseGame();
        }
        else if (currentLevel.finished && !mike.fattening && mike.frameWait <= 0) {
            if (currentLevel.lastLevel) {
                mike.hungerDecrementPerSecond += 0.5f * Time.deltaTime;
            }
            else {
                enterNextLevel();
            }
        }

    }
    
    /// <summary>
    /// Driven by startZooming, which zeroes timeRemaining so step 0 runs on the next frame.
    /// Example: previous zoom 2 and new zoom 7 give diff 5. Steps 0–4 set 2, 3, 4, 5 and 6 at 0.5 s
    /// spacing, then the final branch sets 7 and resumes play.
    /// </summary>
    void updateZoom() {
        timeRemaining -= Time.deltaTime;
        
        if (timeRemaining <= 0) {
            print("step");
            if (zoomStep < ZOOM_STEPS) {
                print("zoom step");
                float diff = currentLevel.zoom - previousLevel.zoom;
                float zoom = previousLevel.zoom + (diff)/ZOOM_STEPS*zoomStep;
                setCameraZoom (zoom);
                // Step 0 only snaps to the previous zoom, so it stays silent.
                if (zoomStep > 0) {
                    audio.PlayOneShot(zoomSound, 0.4F);
                }
                // Adding the leftover, rather than assigning a fresh 0.5, keeps the steps on a
                // fixed time grid even when frames overshoot.
                timeRemaining = (SECONDS_PER_ZOOM_STEP) + timeRemaining;
                zoomStep++;
            }
            else {
                print("finish step");
                setCameraZoom (currentLevel.zoom);
                finishZooming ();
                audio.PlayOneShot(zoomSound, 0.4F);
            }
        }

    }
    
    void setCameraZoom(float zoom) {
        print("setting camera zoom.");
        foreach (Camera cam in gameCameras)
        {
           cam.orthographicSize = zoom;
        }
    }
    
    /// <summary>
    /// The target zoom is read from currentLevel in updateZoom, not from this parameter.
    /// </summary>
    void startZooming(float zoom) {
        mike.enabled = false;
        Debug.Log ("start zooming.");
        zoomStep = 0;
        timeRemaining = 0;
        currentState = GameState.ZoomingOut;
    }
    
    /// <summary>
    /// Mike is rescaled to the new level's grid before being re-enabled, so his first move happens
    /// at the new scale.
    /// </summary>
    void finishZooming() {
        mike.SetScale (currentLevel.scale);
        timeRemaining = 0;
        mike.enabled = true;
        currentState = GameState.Play;
    }
    
    void gameOver() {
        Debug.Log ("game over. hit r to restart.");
        currentState = GameState.GameOver;
        mike.enabled = false;
        clearBars ();
        gameOverMenu.show();
    }
    
    /// <summary>
    /// The sound plays after restartGame, which has already switched the state to Play.
    /// </summary>
    void updateGameOver() {
        if (Input.GetKeyDown(KeyCode.R)) {
            gameOverMenu.hide();
            restartGame();
            audio.PlayOneShot(pauseSound, 0.9F);
        }
    }
    
    /// <summary>
    /// Levels and cameras are restored first and levelIndex goes back to 0. Only then does
    /// startGame read levels[levelIndex].
    /// </summary>
    void restartGame() {
        Debug.Log ("game restarting");
        foreach (Level l in levels) {
            l.reset();
        }
        resetCamera ();
        levelIndex = 0;
        startGame();
    }
    
    /// <summary>
    /// enterLevel must come before SetScale, because SetScale's argument comes from the
    /// currentLevel that enterLevel assigns. Passing instant=true sets the zoom directly with no
    /// ZoomingOut phase.
    /// </summary>
    void startGame() {
        Debug.Log ("starting game.");
        mike.reset ();
        mike.enabled = true;
        enterLevel (levels[levelIndex], true);
	    mike.SetScale (currentLevel.scale);
        currentState = GameState.Play;
    }
    
    /// <summary>
    /// The finished level's outer walls are removed before moving on. The index is incremented even
    /// when no further level exists, and then only a warning is logged.
    /// </summary>
    void enterNextLevel() {
        currentLevel.dropWalls ();
        
        levelIndex++;
        
        Debug.Log ("Entering next level...");
        if (levelIndex >= levels.Length) {
            Debug.LogWarning ("No level to enter");
        }
        else {
            enterLevel (levels[levelIndex], false);
        }
    }
    
    /// <summary>
    /// The level entered comes from levels[levelIndex]; both callers pass that same element as the
    /// argument. The outgoing level is kept as previousLevel so updateZoom can interpolate from its
    /// zoom.
    /// </summary>
    void enterLevel (Level level, bool instant) {
        previousLevel =  currentLevel;
        currentLevel = levels [levelIndex];
        
        if (currentLevel != null) {
            if (instant) {
                setCameraZoom (currentLevel.zoom);
            }
            else {
                startZooming (currentLevel.zoom);
            }
        }
        else
        {
            Debug.LogWarning ("No level to enter");
        }
    }
    
    void pauseGame () {
        Debug.Log ("game paused. hit p or esc to resume.");
        pauseMenu.show ();
        mike.enabled = false;
        currentState = GameState.Pause;
        audio.PlayOneShot(pauseSound);
    }
    
    void updatePause() {
        if (Input.GetKeyDown (KeyCode.P) || Input.GetKeyDown (KeyCode.Escape)) {
            unpauseGame();
        }
    }
    
    void unpauseGame () {
        Debug.Log ("game unpaused.");
        pauseMenu.hide();
        mike.enabled = true;
        currentState = GameState.Play;
        audio.PlayOneShot(pauseSound);
    }
    
    void openMainMenu() {
        Debug.Log("opening game menu. hit n to start game.");
        mainMenu.show();
        currentState = GameState.MainMenu;
    }
    
    /// <summary>
    /// GetKey fires while N is held, but hiding the menu and restartGame setting Play mean this
    /// runs only once.
    /// </summary>
    void updateMainMenu () {
        if (Input.GetKey(KeyCode.N)) {
            audio.PlayOneShot(pauseSound, 0.9F);
            mainMenu.hide();
            restartGame();
        }
    }
    
    /// <summary>
    /// Each camera gets back the parameters captured from it in Start, matched by position in the
    /// arrays.
    /// </summary>
    void resetCamera () {
        int i = 0;
        foreach (Camera cam in gameCameras)
        {
            camSettings[i].applyTo(cam);
            i++;
        }
    }
    
    /// <summary>
    /// Only the amounts are zeroed; the maxima keep their last values.
    /// </summary>
    void clearBars () {
        hungerBar.UpdateAmount(0f);
        bowelBar.UpdateAmount (0f);
        fattenBar.UpdateAmount(0f);
    }
}
