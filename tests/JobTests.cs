/*
 * Plays the game through the example's Program, with simulated time. The constructor rebuilds the
 * scene with Program.Load for each test, and the test then drives it with the same typed commands
 * a player would type. Results are read back through Program.objects and the GameManager: texts,
 * positions, colours and active flags. To skip ahead, some tests call GameManager members directly
 * or set its flags by reflection. Screen captures what the example prints by redirecting
 * Console.Out, so refused clicks and the endgame dialogue can be checked line by line. Game time
 * moves only through commands, at 20 frames a second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, played on the scene that the example builds; game time is simulated.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts on a freshly loaded scene, and
    /// Load destroys the previous test's objects.
    /// </summary>
    public JobTests() => Program.Load();

    static GameManager Game => GameManager.instance;
    static GameObject O(string name) => Program.objects[name];
    static string Spoken => Game.spokenText.text;
    static string FloorText => Game.currentFloorNumberText.text;
    /// <summary>
    /// The world x position, which includes any parent's offset.
    /// </summary>
    static float X(string name) => O(name).transform.position.x;
    static Color Colour(string name) => O(name).GetComponent<Renderer>().material.color;

    static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    /// <summary>What the example prints while it runs these commands, a line each.</summary>
    static string[] Screen(params string[] commands)
    {
        // Console.Out is restored in finally even if a command throws. The split leaves an empty
        // last element after the final newline.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Play(commands); }
        finally { Console.SetOut(console); }
        return output.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void IntroBlocksClicksThenSpeaksOnFloorZeroAfterFourSeconds()
    {
        // Load ran one frame and the click another, so after wait 3.8 the game has run 78 frames,
        // or 3.9 s. Wait 0.2 brings it to 82 frames, past four seconds.
        Assert.Contains("click floor1Button: reaches nothing", Screen("click floor1Button", "wait 3.8"));
        Assert.True(O("starttext").activeSelf);
        Assert.Equal("", Spoken);
        Assert.Equal("", FloorText);
        Play("wait 0.2");
        Assert.StartsWith("being an elevator operator", Spoken);
        Assert.Equal("0", FloorText);
        Assert.False(O("starttext").activeSelf);
        Play("click floor1Button");
        Assert.True(Game.elevatorIsCurrentlyMoving);
    }

    [Fact]
    public void TripClosesDoorsStepsFloorByFloorAndDropsASecondCall()
    {
        // After wait 4, a click and wait 3, the doors stand open at three times their shut offset.
        Play("wait 4", "click floor1Button", "wait 3");
        Assert.Equal(-4.35f, X("elevatorLeftDoor"), 2);
        Assert.Equal(4.35f, X("elevatorRightDoor"), 2);
        // The click for floor 2 comes during the trip to floor 3 and is dropped: the floor text
        // counts 1, 2, 3 a second apart and stops at 3.
        Play("click floor3Button", "click floor2Button", "wait 1.5");
        Assert.Equal(-1.45f, X("elevatorLeftDoor"), 2);
        Assert.Equal(1.45f, X("elevatorRightDoor"), 2);
        Assert.Equal("1", FloorText);
        Play("wait 1");
        Assert.Equal("2", FloorText);
        Play("wait 1");
        Assert.Equal("3", FloorText);
        Assert.Equal(new[] { "floor3" }, Game.floors.Where(floor => floor.activeSelf).Select(floor => floor.name));
        // Six more seconds are enough for the doors to reopen and the trip to end.
        Play("wait 6");
        Assert.Equal(-4.35f, X("elevatorLeftDoor"), 2);
        Assert.Equal(4.35f, X("elevatorRightDoor"), 2);
        Assert.Equal(3, Game.currentFloor);
        Assert.False(Game.elevatorIsCurrentlyMoving);
    }

    [Theory]
    [InlineData(1, null, "lampCollected", "hunter", "flamingo is the name")]
    [InlineData(2, null, "leftRoom2", "warrior", "zzzzzz")]
    [InlineData(3, null, "leftRoom3", "astronaut", "....")]
    [InlineData(6, "leftRoom1", "leftRoom6", "hunter", "i am still looking")]
    [InlineData(7, "leftRoom2", "leftRoom7", "warrior", "i need to find the ingredients")]
    [InlineData(8, "leftRoom3", "leftRoom8", "astronaut", "first i need to fix the engines")]
    [InlineData(10, "leftRoom6", "endgame", "hunter", "if only i had a power source")]
    [InlineData(11, "leftRoom8", "endgame", "astronaut", "i wonder where i have to go")]
    public void ArrivalDialogueFollowsTheResidentsFlags(int floor, string arrived, string left, string icon, string line)
    {
        // Each row gives a floor, the flag that must be set before the resident speaks (null when
        // they speak at once), the flag after which they fall silent, the portrait shown and the
        // start of the line. The tier-2 buttons are unlocked first so that floors 6 and up can be
        // reached.
        Game.UnlockTier2();
        Play("wait 4");
        if (arrived != null)
        {
            // On gated rows, a first arrival before the flag is set must stay silent.
            Arrive(floor);
            Assert.Equal("", Spoken);
            Set(arrived);
        }
        Arrive(floor);
        Assert.StartsWith(line, Spoken);
        Assert.True(O(icon).activeSelf);
        Set(left);
        Arrive(floor);
        Assert.Equal("", Spoken);
        Assert.False(O(icon).activeSelf);
    }

    /// <summary>
    /// The test relies on 14 s, 280 frames, being enough for the trip and the arrival speech from
    /// wherever the elevator stands.
    /// </summary>
    static void Arrive(int floor) => Play($"click floor{floor}Button", "wait 14");
    /// <summary>
    /// A name that is not a public field of GameManager gives a null FieldInfo and throws.
    /// </summary>
    static void Set(string flag) => typeof(GameManager).GetField(flag).SetValue(Game, true);

    [Fact]
    public void HoverTurnsButtonsRedAndShowsTier2Labels()
    {
        Play("wait 4", "hover floor1Button");
        Assert.Equal(Color.red, Colour("floor1Button"));
        Play("leave floor1Button");
        Assert.Equal(Color.white, Colour("floor1Button"));
        Game.UnlockTier2();
        Play("hover floor7Button");
        Assert.Equal(Color.red, Colour("floor7Button"));
        Assert.True(O("floor7ButtonText").activeSelf);
        Play("leave floor7Button");
        Assert.False(O("floor7ButtonText").activeSelf);
        Play("hover floor7Button");
        // Turning off the hovered button must hide its label; SetActive sends OnDisable to objects
        // that go off.
        O("floor7Button").SetActive(false);
        Assert.False(O("floor7ButtonText").activeSelf);
    }

    [Fact]
    public void CollectedItemsLeaveTheirRoomForTheInventory()
    {
        // Taking the lamp turns floor 1 dark grey and counts as the resident leaving.
        Play("wait 4", "click floor1Button", "wait 3", "click lamp");
        Assert.False(O("lamp").activeSelf);
        Assert.True(O("lampInventory").activeSelf);
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1), Colour("floor1"));
        Assert.StartsWith("why did you do that? i cannot work in the dark!", Spoken);
        Assert.True(Game.leftRoom1);
        string[] items = { "lamp", "wecker", "battery", "axe", "oil", "cables" };
        // Ids 2 to 6 are collected directly. Each object is switched on first, since the axe,
        // battery and cables start hidden.
        for (int id = 2; id <= items.Length; id++)
        {
            O(items[id - 1]).SetActive(true);
            Game.collectItem(id);
            Assert.False(O(items[id - 1]).activeSelf);
            Assert.True(O(items[id - 1] + "Inventory").activeSelf);
        }
        Game.UnlockTier2();
        // The bowl cannot be taken until the engine is repaired. Ten seconds cover the trip from
        // floor 1 to 8.
        Play("click floor8Button", "wait 10", "click bowl");
        Assert.True(O("bowl").activeSelf);
        Assert.False(O("bowlInventory").activeSelf);
        Game.engineRepaired = true;
        Play("click bowl");
        Assert.False(O("bowl").activeSelf);
        Assert.True(O("bowlInventory").activeSelf);
        // The map, id 8, reaches the inventory only once mapCreated is set.
        Game.collectItem(8);
        Assert.False(O("mapInventory").activeSelf);
        Game.mapCreated = true;
        Game.collectItem(8);
        Assert.True(O("mapInventory").activeSelf);
    }

    [Fact]
    public void ItemsActOnlyOnTheirFloorsAndTheAxeOnlyBeforeTheEnding()
    {
        Play("wait 4");
        // Before the ending, using the axe unlocks tier 2: the floor 6 button appears and the
        // panel goes.
        Game.useButtonFromInventory(4);
        Assert.True(O("floor6Button").activeSelf);
        Assert.False(O("tier2panel").activeSelf);
        // (item, floor); in this order the map has sent the plane off before the battery reaches floor 10
        var acting = new HashSet<(int, int)> { (2, 2), (1, 3), (8, 6), (5, 7), (7, 7), (3, 8), (6, 8), (3, 10), (1, 11) };
        // Floors go up and items run in list order, so effects build up. Each pair must change the
        // game's state exactly when it is listed; item 4, the axe, is left out.
        for (int floor = 1; floor <= 11; floor++)
            foreach (int item in new[] { 1, 2, 3, 5, 6, 7, 8 })
            {
                Game.currentFloor = floor;
                string before = State();
                Game.useButtonFromInventory(item);
                Assert.True(acting.Contains((item, floor)) == (State() != before), $"item {item} on floor {floor}");
            }
        Assert.True(Game.endgame);
        // Once the ending has started, the axe no longer unlocks anything.
        Game.LockTier2();
        O("tier2panel").SetActive(true);
        Game.useButtonFromInventory(4);
        Assert.False(O("floor6Button").activeSelf);
        Assert.True(O("tier2panel").activeSelf);
    }

    /// <summary>
    /// The spoken text plus one 0 or 1 for each object's own active flag. Colours and positions do
    /// not count.
    /// </summary>
    static string State() => Spoken + string.Concat(Program.objects.Values.Select(o => o.activeSelf ? '1' : '0'));

    [Theory]
    [InlineData("batteryInventory", "cablesInventory")]
    [InlineData("cablesInventory", "batteryInventory")]
    public void BatteryAndCablesInEitherOrderRepairTheEngine(string first, string second)
    {
        Game.UnlockTier2();
        // Battery (3) and cables (6) go straight into the inventory.
        Game.collectItem(3);
        Game.collectItem(6);
        Play("wait 4", "click floor8Button", "wait 10");
        var fall = new List<float>();
        // Forty single frames, two seconds of drop1's local y. It must stay between 0 and about
        // -0.44, fall below -0.43 and rise at least once, so the drop restarts.
        for (int frame = 0; frame < 40; frame++)
        {
            Play("wait 0.05");
            fall.Add(O("drop1").transform.localPosition.y);
        }
        Assert.All(fall, y => Assert.InRange(y, -0.441f, 0));
        Assert.Contains(fall, y => y < -0.43f);
        Assert.Contains(fall.Zip(fall.Skip(1)), step => step.Second > step.First);
        // Either part alone leaves the engine broken and the drops running.
        Play("click " + first);
        Assert.False(Game.engineRepaired);
        Assert.True(O("drops").activeSelf);
        Play("click " + second);
        Assert.True(Game.engineRepaired);
        Assert.True(Game.leftRoom8);
        Assert.False(O("drops").activeSelf);
    }

    /// <summary>
    /// Collects and uses items through floors 1, 2, 3, 8, 6, 7 and 6 again, leaving floors 10 and
    /// 11 for the test. Each wait fits that trip's length.
    /// </summary>
    static readonly string[] ToTheLastTwoRooms =
    {
        "wait 4", "click floor1Button", "wait 3", "click lamp", "click wecker",
        "click floor2Button", "wait 3", "click weckerInventory", "click axe", "click axeInventory",
        "click floor3Button", "wait 3", "click lampInventory", "click battery", "click cables",
        "click floor8Button", "wait 7", "click batteryInventory", "click cablesInventory", "click bowl",
        "click floor6Button", "wait 4", "click oil",
        "click floor7Button", "wait 3", "click oilInventory", "click bowlInventory", "click map",
        "click floor6Button", "wait 3", "click mapInventory",
    };

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheEndingPlaysOnFloorNineAndEndsInGameOver(bool lampFirst)
    {
        Play(ToTheLastTwoRooms);
        string[] battery = { "click floor10Button", "wait 8", "click batteryInventory" };
        string[] lamp = { "click floor11Button", "wait 8", "click lampInventory" };
        // The battery on floor 10 and the lamp on floor 11 can come in either order; the ending
        // starts only after both.
        Play(lampFirst ? lamp : battery);
        Assert.False(Game.endgame);
        Play(lampFirst ? battery : lamp);
        Assert.True(Game.endgame);
        // The endgame lines appear in order as ShowChanges prints them. The final empty entry is
        // the text being cleared.
        var screen = Screen(new[] { "click floor9Button" }.Concat(Enumerable.Repeat("wait 1", 30)).ToArray());
        Assert.Equal(new[]
        {
            "how did you get in here?!",
            "i... i lived here. a long time ago.",
            "you... how... this cannot be!",
            "i know. i know. i never should have left. i am so sorry. all these years...",
            "the past is the past. i am glad you are finally home, dad.",
            "",
        }, screen.Where(l => l.StartsWith("endgame: ")).Select(l => l.Substring("endgame: ".Length)));
        Assert.True(O("gameoverText").activeSelf);
        // Every object whose name ends in Button is off; the ButtonText labels do not match.
        Assert.All(Program.objects.Keys.Where(name => name.EndsWith("Button")), button => Assert.False(O(button).activeSelf));
        Assert.Contains("click floor1Button: reaches nothing", Screen("click floor1Button"));
    }
}
