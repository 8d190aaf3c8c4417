// Does Unity's part for the game's scripts: builds the scene's objects in code, wires their components and
// inspector values as the scene would, runs the stand-in engine's frames and sends the mouse events that the
// typed commands name.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Every object of the scene, by name.</summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// The GameManager of the current scene. Load sets it before any other object is made, because
    /// Make writes each named object into this instance's fields.
    /// </summary>
    static GameManager game;
    /// <summary>
    /// The texts last printed, in the order floor, spoken, endgame. ShowChanges compares against
    /// them so that only changed texts are printed.
    /// </summary>
    static string[] shown;

    public static void Main()
    {
        Load();
        // Runs one command for each input line until ReadLine returns null at the end of input.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>Builds the scene, destroying one built before as loading a scene does, and runs its first frame.</summary>
    public static void Load()
    {
        foreach (var old in objects.Values) UnityEngine.Object.Destroy(old);
        objects.Clear();
        // Made first so that every later Make can fill the matching field of this GameManager.
        game = Make("GameManager").AddComponent<GameManager>();

        game.doorHandler = Make("DoorHandler").AddComponent<DoorHandler>();
        // Each door starts at the x given, ±1.45; the tests expect the doors back there during a
        // trip and at ±4.35 when open.
        game.doorHandler.elevatorLeftDoor = Door("elevatorLeftDoor", -1.45f);
        game.doorHandler.elevatorRightDoor = Door("elevatorRightDoor", 1.45f);
        var talk = Make("TextController").AddComponent<TextController>();
        talk.bg = Make("bg", null, false);
        talk.astronaut = Make("astronaut", null, false);
        talk.hunter = Make("hunter", null, false);
        talk.warrior = Make("warrior", null, false);

        // Eleven inactive floors, added in number order so that Floor(n) is floors[n - 1]. Each
        // gets a SpriteRenderer so its colour can be read and changed.
        for (int n = 1; n <= 11; n++)
        {
            var floor = Make("floor" + n, null, false);
            floor.AddComponent<SpriteRenderer>();
            game.floors.Add(floor);
        }
        // Floors 4 and 5 get no button. Buttons for floor 6 and up also get a MouseOverHandler
        // holding their label object.
        foreach (int n in new[] { 1, 2, 3, 6, 7, 8, 9, 10, 11 })
        {
            var button = Make($"floor{n}Button");
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<ButtonHandler>().floorNumberOnButton = n;
            if (n >= 6) button.AddComponent<MouseOverHandler>().textToTurnOn = Make($"floor{n}ButtonText");
        }
        Make("tier2panel");

        // Items are parented to their floor, so they are active in hierarchy only while that floor
        // is active. Items passed false stay hidden even then.
        Item("lamp", 1, 1).AddComponent<Lamp>();
        Item("wecker", 1, 2);
        Item("axe", 2, 4, false);
        Item("battery", 3, 3, false);
        Item("cables", 3, 6, false);
        Make("plane", Floor(6));
        Item("oil", 6, 5);
        Make("oilInsertedGO", Floor(7), false);
        Make("bowlInsertedGO", Floor(7), false);
        Item("map", 7, 8, false);
        var drops = Make("drops", Floor(8));
        // Three drops whose delays are 0, 0.2 and 0.4 seconds.
        for (int i = 0; i < 3; i++) Make("drop" + (i + 1), drops).AddComponent<Drop>().delay = i * 0.2f;
        Make("batteryInserted", Floor(8), false);
        Make("cablesInserted", Floor(8), false);
        Item("bowl", 8, 7);
        foreach (var name in new[] { "crane", "capsule", "batteryInCrane" }) Make(name, Floor(10), false);
        Make("newStar", Floor(11), false);

        string[] inventory = { "lamp", "wecker", "battery", "axe", "oil", "cables", "bowl", "map" };
        // Inventory slots start inactive; itemId is the index plus one, so lamp is 1 and map is 8,
        // the same ids that the Item calls above give.
        for (int i = 0; i < inventory.Length; i++) Make(inventory[i] + "Inventory", null, false).AddComponent<UseButton>().itemId = i + 1;

        game.spokenText = Make("spokenText").AddComponent<Text>();
        game.currentFloorNumberText = Make("currentFloorNumberText").AddComponent<Text>();
        game.endgameText = Make("endgameText").AddComponent<Text>();
        foreach (var name in new[] { "endgameTextbg", "astronauthead", "warriorhead", "gameoverText" }) Make(name, null, false);
        // While this is active in hierarchy, Mouse refuses clicks, though hover and leave still go
        // through.
        Make("gameoverblock");
        Make("starttext");

        // Reset to empty strings so that the first ShowChanges prints only texts that are not
        // empty.
        shown = new[] { "", "", "" };
        // Advance always runs at least one frame, so Start runs on every active behaviour before
        // the first command.
        Time.Advance(0);
        ShowChanges();
    }

    /// <summary>An object of the scene; where GameManager has a GameObject field of its name, that field holds it.</summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        // A repeated name replaces the dictionary entry, but the earlier object stays in the
        // scene.
        objects[name] = made;
        if (parent != null) made.transform.parent = parent.transform;
        made.SetActive(active);
        var field = typeof(GameManager).GetField(name);
        // Only a public field with exactly this name and of type GameObject is filled; a missing
        // field gives null through ?. and is skipped.
        if (field?.FieldType == typeof(GameObject)) field.SetValue(game, made);
        return made;
    }

    /// <summary>
    /// Numbers run from 1 to 11; anything else throws from the list indexer.
    /// </summary>
    static GameObject Floor(int number) => game.floors[number - 1];

    static GameObject Item(string name, int floor, int itemId, bool active = true)
    {
        var item = Make(name, Floor(floor), active);
        item.AddComponent<Item>().itemId = itemId;
        return item;
    }

    static SpriteRenderer Door(string name, float shutX)
    {
        var door = Make(name);
        door.transform.position = new Vector3(shutX, 0, 0);
        return door.AddComponent<SpriteRenderer>();
    }

    /// <summary>Runs one command, then prints the texts on screen that it changed.</summary>
    public static void Run(string line)
    {
        // With a count of 2, everything after the first word is the name, spaces included. An
        // empty line gives the verb "", prints nothing and still reaches ShowChanges.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string verb = words.Length > 0 ? words[0] : "", name = words.Length > 1 ? words[1] : "";
        // The mouse event runs inside one frame, after Start and before Update, as engine input
        // would.
        if (verb == "click" || verb == "hover" || verb == "leave") Time.Advance(0, () => Mouse(verb, name));
        else if (verb == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Time.Advance(seconds);
        else if (verb == "look") Look(name);
        else if (verb != "") Console.WriteLine("commands: click NAME, hover NAME, leave NAME, wait SECONDS, look NAME");
        ShowChanges();
    }

    static void Mouse(string verb, string name)
    {
        var target = GameObject.Find(name);
        // Find returns only objects active in hierarchy, so hidden items and items on hidden
        // floors cannot be reached. && binds tighter than ||, so the gameoverblock check applies
        // to clicks only.
        if (target == null || verb == "click" && objects["gameoverblock"].activeInHierarchy)
            Console.WriteLine($"{verb} {name}: reaches nothing");
        else
            target.SendMessage(verb == "click" ? "OnMouseDown" : verb == "hover" ? "OnMouseOver" : "OnMouseExit");
    }

    static void Look(string name)
    {
        // Looks in the dictionary, so inactive objects are found here, unlike with Mouse.
        if (!objects.TryGetValue(name, out var seen))
        {
            Console.WriteLine($"look {name}: no such object");
            return;
        }
        var renderer = seen.GetComponent<Renderer>();
        // Reports activeSelf, so an item on a hidden floor can still read as active.
        // GetComponent<Renderer> also matches SpriteRenderer.
        Console.WriteLine($"{name}: {(seen.activeSelf ? "active" : "inactive")} at {seen.transform.position}"
            + (renderer == null ? "" : $", colour {renderer.material.color}"));
    }

    static void ShowChanges()
    {
        string[] labels = { "floor", "spoken", "endgame" };
        string[] now = { game.currentFloorNumberText.text, game.spokenText.text, game.endgameText.text };
        for (int i = 0; i < now.Length; i++)
            if (now[i] != shown[i]) Console.WriteLine($"{labels[i]}: {now[i]}");
        shown = now;
    }
}
