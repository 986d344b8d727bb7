/*
 * Plays the game end to end by feeding key states into Engine.Frame and then checking what the
 * scene holds: menus, Mike's position and scale, camera zoom, level and thing state, and the three
 * status bars. xUnit makes a new JobTests for every test, so the field initializer builds a fresh
 * scene each time. Single-frame helpers (Hold, Tap) are combined into routes (StartGame,
 * EatLevelOne, FinishLevelTwo). Each route starts from wherever the previous one left Mike, so
 * they must be called in that order. Game state is read through GameManager's statics rather than
 * through the instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each job played by keys on the example's scene, from the main menu.
public class JobTests {
    readonly GameManager game = Scene.Build ();
    Mike mike { get { return game.mike; } }

    /// <summary>
    /// Keeps every listed key down on each of the given frames; with no keys it just lets time
    /// pass, which is how tests wait out zooms, hunger and fattening.
    /// </summary>
    static void Hold (int frames, params KeyCode[] keys) {
        for (int i = 0; i < frames; i++) {
            Engine.Frame (keys);
        }
    }

    // One frame with the key held, one without.
    static void Tap (KeyCode key, int times = 1) {
        // Each tap costs two frames, so Tap(key, 13) advances 26 frames.
        for (int i = 0; i < times; i++) {
            Engine.Frame (key);
            Engine.Frame ();
        }
    }

    void StartGame () {
        // The first frame leaves the game at the main menu, as the first test checks, and N then
        // starts level one.
        Engine.Frame ();
        Tap (KeyCode.N);
    }

    // Eats the tunnel and the piece at (14,0); the last bite fattens Mike.
    void EatLevelOne () {
        StartGame ();
        Tap (KeyCode.RightArrow, 13);
    }

    // Eats level 2's four pieces from where Mike lands.
    void FinishLevelTwo () {
        // The steps assume Mike stands at (12,0) with a move increment of 2, as
        // EatingALevelZoomsOutIntoTheNext checks before calling this.
        Tap (KeyCode.RightArrow, 4);
        Tap (KeyCode.UpArrow);
        Tap (KeyCode.DownArrow);
        Tap (KeyCode.RightArrow, 2);
    }

    /// <summary>
    /// Compares floats within 1e-4, so computed values like 9.6 or 4/2.7 match despite rounding.
    /// GetHashCode returns a constant because values that count as equal under a tolerance can
    /// still differ, and any other hash could split them.
    /// </summary>
    class Near : IEqualityComparer<float> {
        public bool Equals (float a, float b) { return System.Math.Abs (a - b) < 1e-4f; }
        public int GetHashCode (float f) { return 0; }
    }

    /// <summary>
    /// A bar's width is the x scale of its FillBar child; Bars lists hunger, bowel and fatten in
    /// that order, matching the arrays the tests compare against.
    /// </summary>
    static float Width (StatusBar bar) {
        return bar.GetComponentInChildren<FillBar> ().transform.localScale.x;
    }

    float[] Bars () {
        return new[] { Width (game.hungerBar), Width (game.bowelBar), Width (game.fattenBar) };
    }

    [Fact]
    public void MainMenuShowsAtStartAndNStartsLevelOne () {
        Engine.Frame ();
        Assert.Equal (GameManager.GameState.MainMenu, GameManager.currentState);
        Assert.True (game.mainMenu.renderer.enabled);
        Assert.False (mike.enabled);
        Tap (KeyCode.N);
        Assert.False (game.mainMenu.renderer.enabled);
        Assert.Equal (GameManager.GameState.Play, GameManager.currentState);
        Assert.True (mike.enabled);
        Assert.Same (game.levels[0], GameManager.currentLevel);
        // Level one starts at camera size 8, the first of the zoom steps checked later.
        Assert.Equal (8f, game.gameCameras[0].orthographicSize);
    }

    [Fact]
    public void ArrowsMoveMikeStepByStepUntilAWall () {
        StartGame ();
        Hold (1, KeyCode.UpArrow);
        Assert.Equal (new Vector3 (0, 1, 0), mike.transform.position);
        // The first held frame moves Mike at once, frames two to ten keep him still, and the
        // eleventh moves him again.
        Hold (9, KeyCode.UpArrow);
        Assert.Equal (1f, mike.transform.position.y);
        Hold (1, KeyCode.UpArrow);  // moveSpeed seconds later
        Assert.Equal (2f, mike.transform.position.y);
        // With LeftShift, five held frames bring the next step instead of ten.
        Hold (5, KeyCode.UpArrow, KeyCode.LeftShift);  // twice as fast
        Assert.Equal (3f, mike.transform.position.y);
        // From y=3, three taps reach 6 and the remaining two are absorbed by the wall.
        Tap (KeyCode.UpArrow, 5);  // the top wall stops him at 6
        Assert.Equal (6f, mike.transform.position.y);
        Hold (1, KeyCode.UpArrow, KeyCode.RightArrow);  // only the way the right feeler checked
        Assert.Equal (new Vector3 (1, 6, 0), mike.transform.position);
    }

    [Fact]
    public void FoodThatFitsIsBittenAndFillsHunger () {
        StartGame ();
        // Picks the piece at x=2, which a single right tap from the start eats whole, leaving its
        // x scale at 0.
        Thing food = game.levels[0].allThings.First (t => t.transform.position.x == 2f);
        float hunger = mike.hungerLevel;
        Tap (KeyCode.RightArrow);
        Assert.Equal (0f, food.transform.localScale.x);
        Assert.True (mike.hungerLevel > hunger);
        Assert.False (food.exists);
        Assert.False (food.renderer.enabled);
    }

    [Fact]
    public void FullBowelLeavesAMuck () {
        StartGame ();
        Tap (KeyCode.RightArrow, 2);
        // Before the third step only one object carries a Muck component: the prefab, which the
        // later NotSame check tells apart from the copy dropped next.
        Assert.Single (Engine.scene, o => o.GetComponent<Muck> () != null);
        Tap (KeyCode.RightArrow);
        // Last picks the newest Muck object, the one dropped on the third step at x=3 with x scale
        // 5.
        GameObject muck = Engine.scene.Last (o => o.GetComponent<Muck> () != null);
        Assert.NotSame (game.mikeMuckPrefab, muck);
        Assert.Equal (new Vector3 (3, 0, 0), muck.transform.position);
        Assert.Equal (5f, muck.transform.localScale.x);
    }

    [Fact]
    public void EnoughFoodFattensMike () {
        EatLevelOne ();
        // Two idle frames let the fattening finish: Mike grows from 3 to 5 wide and ends at
        // (13,1).
        Hold (2);
        Assert.Equal (new Vector3 (5, 5, 1), mike.transform.localScale);
        Assert.Equal (new Vector3 (13, 1, 0), mike.transform.position);
        Assert.Equal (15.975f, mike.rightFeeler.transform.position.x, 3);
    }

    [Fact]
    public void FatteningIntoAThingBurstsMike () {
        StartGame ();
        // The route goes up, along and down so that Mike reaches the piece at (14,0), then heads
        // back left along the tunnel, where three idle frames of fattening leave him dead.
        Tap (KeyCode.UpArrow, 6);     // over the ceiling
        Tap (KeyCode.RightArrow, 12);
        Tap (KeyCode.DownArrow, 6);
        Tap (KeyCode.RightArrow);     // eats (14,0)
        Tap (KeyCode.LeftArrow, 10);  // back along the tunnel
        Hold (3);
        Assert.True (mike.dead);
        Assert.Equal (GameManager.GameState.GameOver, GameManager.currentState);
        Assert.True (game.gameOverMenu.renderer.enabled);
        Assert.Equal (0f, game.levels[0].outerWalls[4].renderer.material.color.g);
    }

    [Fact]
    public void HungerRunningOutStarvesMike () {
        StartGame ();
        Tap (KeyCode.RightArrow);
        // Seven hundred idle frames drain the hunger that one bite gave; at death all three bars
        // read 0.
        Hold (700);
        Assert.True (mike.dead);
        Assert.Equal (GameManager.GameState.GameOver, GameManager.currentState);
        Assert.True (game.gameOverMenu.renderer.enabled);
        Assert.Equal (new[] { 0f, 0f, 0f }, Bars ());
    }

    [Fact]
    public void EatingALevelZoomsOutIntoTheNext () {
        EatLevelOne ();
        var zooms = new List<float> ();
        // Samples the camera size on each of 40 frames. Distinct drops the repeats, so only the
        // sequence of sizes is compared: 8 rising by 1.6 per step to 16, twice the start.
        for (int i = 0; i < 40; i++) {
            Engine.Frame ();
            zooms.Add (game.gameCameras[0].orthographicSize);
        }
        Assert.Equal (new[] { 8f, 9.6f, 11.2f, 12.8f, 14.4f, 16f }, zooms.Distinct (), new Near ());
        Assert.All (game.levels[0].outerWalls, wall => Assert.False (wall.exists));
        Assert.Equal (GameManager.GameState.Play, GameManager.currentState);
        // In level two Mike moves 2 units per step and starts 4 wide at (12,0).
        Assert.Equal (2f, mike.moveIncrement);
        Assert.Equal (new Vector3 (12, 0, 0), mike.transform.position);
        Assert.Equal (new Vector3 (4, 4, 1), mike.transform.localScale);
        FinishLevelTwo ();
        Assert.True (game.levels[1].finished);
        float speed = mike.hungerDecrementPerSecond;
        // Two frames after level two is finished, hunger drains faster than before.
        Hold (2);
        Assert.True (mike.hungerDecrementPerSecond > speed);
    }

    [Theory]
    [InlineData (KeyCode.P)]
    [InlineData (KeyCode.Escape)]
    public void PausingFreezesMikeUntilResumed (KeyCode resume) {
        StartGame ();
        Tap (KeyCode.P);
        Assert.Equal (GameManager.GameState.Pause, GameManager.currentState);
        Assert.True (game.pauseMenu.renderer.enabled);
        // While paused, the up tap leaves Mike at the origin.
        Tap (KeyCode.UpArrow);
        Assert.Equal (Vector3.zero, mike.transform.position);
        Tap (resume);
        Assert.Equal (GameManager.GameState.Play, GameManager.currentState);
        Assert.False (game.pauseMenu.renderer.enabled);
        Tap (KeyCode.UpArrow);
        Assert.Equal (1f, mike.transform.position.y);
    }

    [Fact]
    public void RestartAfterGameOverPlaysAgainFromTheStart () {
        EatLevelOne ();
        // Forty idle frames cover the zoom into level two, as in EatingALevelZoomsOutIntoTheNext;
        // the route then finishes that level, and 100 more frames end the game.
        Hold (40);
        FinishLevelTwo ();
        Hold (100);
        Assert.Equal (GameManager.GameState.GameOver, GameManager.currentState);
        Tap (KeyCode.R);
        Assert.Equal (GameManager.GameState.Play, GameManager.currentState);
        Assert.False (game.gameOverMenu.renderer.enabled);
        // After R, every thing of every level exists again and level one's last piece is back at
        // scale 1, so the restart undoes bites on all levels, not only the current one.
        Assert.All (game.levels.SelectMany (l => l.allThings), t => Assert.True (t.exists));
        Assert.Equal (new Vector3 (1, 1, 1), game.levels[0].allThings.Last ().transform.localScale);
        // Mucks dropped during play are gone; the prefab is the only Muck object allowed to
        // remain.
        Assert.DoesNotContain (Engine.scene, o => o.GetComponent<Muck> () != null && o != game.mikeMuckPrefab);
        Assert.Equal (8f, game.gameCameras[0].orthographicSize);
        Assert.Equal (new Vector3 (3, 3, 1), mike.transform.localScale);
        Assert.False (mike.dead);
        Tap (KeyCode.RightArrow);
        // The move increment is back to 1: one tap moves Mike from 0 to 1.
        Assert.Equal (new Vector3 (1, 0, 0), mike.transform.position);
    }

    [Fact]
    public void BarsFollowMikeAndClearAtTheMenu () {
        Engine.Frame ();
        Assert.Equal (new[] { 0f, 0f, 0f }, Bars ());
        Tap (KeyCode.N);
        Tap (KeyCode.RightArrow);
        // The widths 4, 4/2.7 and 4/7.5 are compared through Near, since the divisions don't come
        // out exact in floats.
        Assert.Equal (new[] { 4f, 4f / 2.7f, 4f / 7.5f }, Bars (), new Near ());
    }
}
