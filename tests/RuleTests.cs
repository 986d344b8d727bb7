/*
 * Checks single game rules on components built by hand instead of the full scene: how blocked
 * feelers push and squeeze, when a thing fits Mike's mouth, how bites shrink and remove a Thing,
 * and how a StatusBar scales its fill. Every helper and test begins with Engine.Clear, so objects
 * from earlier tests never reach the next one. Engine.Frame runs wherever a component needs a
 * frame before its state is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep state in statics and the stand-in keeps one scene: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class RuleTests {
    /// <summary>
    /// Case strings index into this array, so they may only use these names, separated by single
    /// spaces; an unknown name, or an empty string, gives IndexOf -1 and the array access throws.
    /// </summary>
    static readonly string[] sides = { "U", "UR", "R", "DR", "D", "DL", "L", "UL" };

    // Feelers in ObstructionState's order, those named touching a wall.
    static ObstructionState Blocked (string blocked, bool wallExists = true) {
        Engine.Clear ();
        // One wall serves every blocked feeler; with wallExists false it counts as lost, which
        // LostThingsBlockNothing relies on.
        Thing wall = new GameObject ("wall").AddComponent<Thing> ();
        wall.exists = wallExists;
        Feeler[] f = sides.Select (side => new GameObject (side).AddComponent<Feeler> ()).ToArray ();
        foreach (string side in blocked.Split (' ')) {
            f[System.Array.IndexOf (sides, side)].obstructions.Add (wall);
        }
        return new ObstructionState (f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7]);
    }

    [Theory]
    [InlineData ("L", 1, 0)]        // a blocked side pushes away from it
    [InlineData ("U D", 0, 0)]      // opposite sides cancel
    [InlineData ("UL", 0, -1)]      // a lone diagonal pushes vertically
    [InlineData ("D UL", 1, 1)]     // beside a blocked side, a diagonal pushes horizontally
    [InlineData ("L U UL", 1, -1)]  // blocked both ways, the diagonal adds nothing
    [InlineData ("UL UR", 0, -1)]   // limited to one step
    public void ExpandVectorPushesAwayFromBlockedSides (string blocked, float x, float y) {
        // x grows to the right and y upward, so a blocked L pushes by (1,0); in "D UL" the blocked
        // D gives y=1 and UL adds x=1.
        Assert.Equal (new Vector3 (x, y, 0), Blocked (blocked).GetExpandVector ());
    }

    [Theory]
    [InlineData ("L R", true)]
    [InlineData ("U D", true)]
    [InlineData ("UR DL", true)]
    [InlineData ("UL DR", true)]
    [InlineData ("L U", false)]
    public void TightWhenOppositeSidesAreBlocked (string blocked, bool tight) {
        // Only opposite pairs count; the adjacent pair L U is not tight.
        Assert.Equal (tight, Blocked (blocked).IsTight ());
    }

    [Fact]
    public void LostThingsBlockNothing () {
        ObstructionState state = Blocked ("L R", false);
        Assert.False (state.AgainstSomething ());
        Assert.Equal (Vector3.zero, state.GetExpandVector ());
    }

    [Theory]
    [InlineData (-0.5f, 0.5f, true)]
    [InlineData (-1.5f, 0.5f, false)]  // level with the mouth's edge
    [InlineData (1f, 2f, false)]       // partly outside
    public void ThingMustLieStrictlyInsideTheMouth (float low, float high, bool fits) {
        Engine.Clear ();
        Mike mike = new GameObject ("Mike").AddComponent<Mike> ();
        // The mouth spans -1.5 to 1.5; a thing touching either edge, as -1.5 to 0.5 does, fails
        // because its bounds must lie strictly inside.
        Assert.Equal (fits, mike.FitsIn (new Vector2 (-1.5f, 1.5f), new Vector2 (low, high)));
    }

    // A 2x2 thing at (5,0), alone in a started level.
    static Thing Food (out Level level) {
        Engine.Clear ();
        level = new GameObject ("Level").AddComponent<Level> ();
        level.outerWalls = new Thing[0];
        GameObject food = new GameObject ("food");
        // The food is the level's only Thing, so eating it through finishes the level, as
        // EatenThroughThingIsLostAndLeavesTheCount checks.
        food.transform.parent = level.transform;
        food.transform.localPosition = new Vector3 (5, 0, 0);
        // This position and scale give x bounds 4 to 6 and y bounds -1 to 1, the start values that
        // the bite and reset tests compare against.
        food.transform.localScale = new Vector3 (2, 2, 1);
        food.AddComponent<Renderer> ();
        Thing thing = food.AddComponent<Thing> ();
        Engine.Frame ();
        level.reset ();
        return thing;
    }

    [Theory]
    [InlineData (1, 0, 5, 6, -1, 1)]   // moving right bites the left side
    [InlineData (-1, 0, 4, 5, -1, 1)]
    [InlineData (0, 1, 4, 6, 0, 1)]
    [InlineData (0, -1, 4, 6, -1, 0)]
    public void BiteShrinksTheBittenSide (float x, float y, float left, float right, float bottom, float top) {
        Thing thing = Food (out _);
        // The returned amount is the area removed: moving right by 1 shifts the left edge from 4
        // to 5 across a height of 2, giving 2; moving up by 1 lifts the bottom from -1 to 0 across
        // a width of 2.
        Assert.Equal (2f, thing.biteIn (new Vector3 (x, y, 0), 1f));
        Assert.Equal (new[] { left, right, bottom, top }, new[] { thing.getLeft (), thing.getRight (), thing.getBottom (), thing.getTop () });
    }

    [Fact]
    public void EatenThroughThingIsLostAndLeavesTheCount () {
        Thing thing = Food (out Level level);
        // A bite of 2 covers the whole 2-unit width and removes 2 by 2 = 4. After one frame the
        // thing is hidden, moved to z=500, and the level is finished.
        Assert.Equal (4f, thing.biteIn (Thing.right, 2f));
        Engine.Frame ();
        Assert.False (thing.exists);
        Assert.False (thing.renderer.enabled);
        Assert.Equal (500f, thing.transform.position.z);
        Assert.True (level.finished);
    }

    [Fact]
    public void UnknownBiteDirectionBitesNothing () {
        Thing thing = Food (out _);
        // A diagonal direction matches none of the four sides, so nothing is bitten and the x
        // bounds stay 4 to 6.
        Assert.Equal (0f, thing.biteIn (new Vector3 (1, 1, 0), 1f));
        Assert.Equal (new Vector2 (4, 6), thing.getXBounds ());
    }

    [Fact]
    public void ResetRestoresTheStartBounds () {
        Thing thing = Food (out _);
        thing.biteIn (Thing.up, 1f);
        thing.reset ();
        // The y bounds return to -1..1 after the bite from below had raised the bottom.
        Assert.Equal (new Vector2 (-1, 1), thing.getYBounds ());
    }

    [Theory]
    [InlineData (5f, 2f)]
    [InlineData (15f, 4f)]  // clamped full
    [InlineData (-3f, 0f)]  // clamped empty
    public void BarWidthIsTheClampedFraction (float amount, float width) {
        Engine.Clear ();
        StatusBar bar = new GameObject ("bar").AddComponent<StatusBar> ();
        GameObject fill = new GameObject ("fill");
        fill.transform.parent = bar.transform;
        fill.transform.localScale = new Vector3 (4, 1, 1);
        fill.AddComponent<FillBar> ();
        Engine.Frame ();
        // The fill's starting x scale of 4 is its full width. With a max of 10, an amount of 5
        // gives 5/10 × 4 = 2, while 15 and -3 clamp to the full 4 and to 0.
        bar.UpdateMax (10f);
        bar.UpdateAmount (amount);
        // The width is read only after another frame has run.
        Engine.Frame ();
        Assert.Equal (width, fill.transform.localScale.x);
    }
}
