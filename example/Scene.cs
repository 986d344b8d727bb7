/*
 * Builds the whole scene in code and returns its GameManager, filling the manager's fields as an
 * inspector would. It clears the engine and resets GameManager's static state first. It then makes
 * the manager's sounds, camera, three status bars, three menus and muck prefab, Mike with eight
 * feelers, and two levels of blocks. Child places each bar fill, feeler and block relative to its
 * parent, so sizes chain through the parents' scales. Enabled behaviours added here get their
 * Start on the next Engine.Frame.
 */
using UnityEngine;

// The game's scene, built in code as Unity would load it: objects, components and inspector values.
public static class Scene {
    public static GameManager Build () {
        // Clear has to come first: each new GameObject registers itself with the engine, so
        // anything made before it would be dropped.
        Engine.Clear ();
        // These statics outlive a previous build and are reset so that a rebuilt scene starts at
        // Init with no level.
        GameManager.currentState = GameManager.GameState.Init;
        GameManager.currentLevel = null;
        GameManager.previousLevel = null;

        GameObject root = new GameObject ("GameManager");
        GameManager manager = root.AddComponent<GameManager> ();
        root.AddComponent<AudioSource> ();
        manager.pauseSound = Clip ("pause");
        manager.zoomSound = Clip ("zoom");

        Camera camera = new GameObject ("Camera").AddComponent<Camera> ();
        camera.orthographicSize = 8;
        manager.gameCameras = new Camera[] { camera };

        manager.hungerBar = Bar ("HungerBar");
        manager.bowelBar = Bar ("BowelBar");
        manager.fattenBar = Bar ("FattenBar");
        manager.mainMenu = Menu ("MainMenu");
        manager.pauseMenu = Menu ("PauseMenu");
        manager.gameOverMenu = Menu ("GameOverMenu");

        manager.mikeMuckPrefab = new GameObject ("Muck");
        manager.mikeMuckPrefab.AddComponent<Muck> ();
        manager.mikeMuckPrefab.AddComponent<Renderer> ();

        manager.mike = MakeMike ();

        Level one = MakeLevel ("Level1", 1, 8, false);
        // A block spans its centre plus or minus half its size: the floor at x 8, width 21, runs
        // from -2.5 to 18.5, so it meets the outer faces of the side walls at -2 and 18.
        one.outerWalls = new Thing[] {
            Block (one, 8, -2, 21, 1), Block (one, 8, 8, 21, 1), Block (one, -2, 3, 1, 9), Block (one, 18, 3, 1, 9),
            Block (one, 5.5f, 3, 8, 3) // the ceiling over the tunnel
        };
        // Seven unit blocks for x from 2 to 8; their tops at y 0.5 sit one unit below the
        // ceiling's underside at y 1.5.
        for (int x = 2; x <= 8; x++) {
            Block (one, x, 0, 1, 1);
        }
        Block (one, 14, 0, 1, 1);

        Level two = MakeLevel ("Level2", 2, 16, true);
        two.outerWalls = new Thing[] {
            Block (two, 12, -6, 38, 2), Block (two, 12, 12, 38, 2), Block (two, -6, 3, 2, 16), Block (two, 30, 3, 2, 16)
        };
        Block (two, 22, 0, 2, 2);
        Block (two, 20, 4, 2, 2);
        Block (two, 24, 0, 2, 2);
        Block (two, 26, 0, 2, 2);

        manager.levels = new Level[] { one, two };
        return manager;
    }

    // Missing art is a blank placeholder: a clip with only a name.
    static AudioClip Clip (string name) {
        return new AudioClip { name = name };
    }

    static GameObject Child (string name, Transform parent, float x, float y, float width, float height) {
        GameObject child = new GameObject (name);
        child.transform.parent = parent;
        child.transform.localPosition = new Vector3 (x, y, 0);
        child.transform.localScale = new Vector3 (width, height, 1);
        return child;
    }

    static StatusBar Bar (string name) {
        StatusBar bar = new GameObject (name).AddComponent<StatusBar> ();
        // The fill is 4 by 0.5 relative to the bar, so Program's Width reads 4.00 until something
        // rescales it.
        GameObject fill = Child (name + "Fill", bar.transform, 0, 0, 4, 0.5f);
        fill.AddComponent<FillBar> ();
        fill.AddComponent<Renderer> ();
        return bar;
    }

    static SimpleMenu Menu (string name) {
        SimpleMenu menu = new GameObject (name).AddComponent<SimpleMenu> ();
        menu.gameObject.AddComponent<Renderer> ();
        return menu;
    }

    static Mike MakeMike () {
        GameObject body = new GameObject ("Mike");
        body.transform.localScale = new Vector3 (3, 3, 1);
        Mike mike = body.AddComponent<Mike> ();
        body.AddComponent<Collider> ();
        body.AddComponent<Renderer> ();
        mike.soundMouth = body.AddComponent<AudioSource> ();
        mike.eatSound = Clip ("eat");
        mike.moveSound = Clip ("move");
        mike.dieSound = Clip ("die");
        mike.fattenSound = Clip ("fatten");
        mike.excreteSound = Clip ("excrete");
        // Child sizes from the parent's scale, so Mike's scale of 3 makes each feeler 3 by 3 in
        // the world; the top-right feeler at local (1, 1) sits 3 right of and 3 above Mike's
        // centre.
        mike.topFeeler = Feeler (body, 0, 1);
        mike.topRightFeeler = Feeler (body, 1, 1);
        mike.rightFeeler = Feeler (body, 1, 0);
        mike.bottomRightFeeler = Feeler (body, 1, -1);
        mike.bottomFeeler = Feeler (body, 0, -1);
        mike.bottomLeftFeeler = Feeler (body, -1, -1);
        mike.leftFeeler = Feeler (body, -1, 0);
        mike.topLeftFeeler = Feeler (body, -1, 1);
        return mike;
    }

    static Feeler Feeler (GameObject body, float x, float y) {
        GameObject feeler = Child ("Feeler", body.transform, x, y, 1, 1);
        feeler.AddComponent<Collider> ();
        return feeler.AddComponent<Feeler> ();
    }

    static Level MakeLevel (string name, float scale, float zoom, bool lastLevel) {
        Level level = new GameObject (name).AddComponent<Level> ();
        // These are Level's own fields, and the level's transform keeps unit scale, so the blocks'
        // local values are also their world values.
        level.scale = scale;
        level.zoom = zoom;
        level.lastLevel = lastLevel;
        return level;
    }

    // A Thing of the level, centred at (x, y).
    static Thing Block (Level level, float x, float y, float width, float height) {
        GameObject block = Child ("Thing", level.transform, x, y, width, height);
        block.AddComponent<Collider> ();
        block.AddComponent<Renderer> ();
        return block.AddComponent<Thing> ();
    }
}
