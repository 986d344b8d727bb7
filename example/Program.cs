// The start: plays the scene one frame per line typed on standard input, the keys held named on the line.
using System;
using System.Collections.Generic;
using UnityEngine;

// Each word on a line is looked up here; an unknown word is reported and skipped, and the frame
// still runs with the keys that were found.
Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
    { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
    { "shift", KeyCode.LeftShift }, { "n", KeyCode.N }, { "p", KeyCode.P }, { "r", KeyCode.R }, { "esc", KeyCode.Escape }
};
GameManager manager = Scene.Build ();
string line;
while ((line = Console.ReadLine ()) != null) {
    List<KeyCode> held = new List<KeyCode> ();
    foreach (string word in line.Split (' ', StringSplitOptions.RemoveEmptyEntries)) {
        if (keys.TryGetValue (word, out KeyCode key)) {
            held.Add (key);
        } else {
            Console.WriteLine ("unknown key: " + word);
        }
    }
    // Each line is one frame, so a key named on two lines in a row counts as pressed only on the
    // first, since GetKeyDown compares with the previous frame.
    Engine.Frame (held.ToArray ());
    Transform mike = manager.mike.transform;
    Console.WriteLine ("[" + GameManager.currentState + "] Mike at " + mike.position + " size " + mike.localScale
        + " | hunger " + Width (manager.hungerBar) + " bowel " + Width (manager.bowelBar) + " fatten " + Width (manager.fattenBar));
}

// Reads the x scale of the first FillBar on or under the bar, printed with two decimals in the
// invariant culture.
static string Width (StatusBar bar) {
    return bar.GetComponentInChildren<FillBar> ().transform.localScale.x.ToString ("F2", System.Globalization.CultureInfo.InvariantCulture);
}
