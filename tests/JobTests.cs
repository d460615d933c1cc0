/*
 * Drives the example scene through text commands, as a user at the keyboard and mouse would, and
 * checks the resulting objects, materials, camera and files. Each test gets a newly built scene
 * from the constructor. Every input line goes through Host.Run, and the text it returns is kept so
 * tests can check its messages. Tests address objects by name through GameObject.Find. Short
 * "wait" commands advance time so per-frame behaviour can be observed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global, as in Unity: one test at a time, each on a freshly built scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, typed into the example's scene as a user would.
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so the scene is rebuilt before each one.
    /// </summary>
    public JobTests() => Host.Build();

    /// <summary>
    /// Runs the lines in order and joins the text each returns, so one Contains check covers a
    /// whole sequence.
    /// </summary>
    static string Type(params string[] lines) => string.Concat(lines.Select(Host.Run));
    static bool Shown(string name) => GameObject.Find(name) != null;
    static Transform Holder => GameObject.Find("ObjectHolder").transform;
    /// <summary>
    /// Copies carry the "(Clone)" suffix. The null-conditional gives null once the copy is
    /// destroyed, which lets tests assert a decoration was discarded.
    /// </summary>
    static Transform Clone(string name) => GameObject.Find(name + "(Clone)")?.transform;

    /// <summary>
    /// Compares by distance with a 0.01 tolerance, and reports the actual vector on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

    /// <summary>
    /// Leaves the start screen, picks the habitat and opens its decoration panel, so the next
    /// SetObject press adds a held decoration.
    /// </summary>
    static void Begin(string habitat) => Type("click 400 300", "press OpenMenuBiome", "press Change" + habitat, "press OpenMenuDecoration");

    [Fact]
    public void StartClickShowsCanvasAndFlaskAndHidesStartScreen()
    {
        // Moving alone must not leave the start screen; only a click does.
        Type("move 100 100");
        Assert.False(Shown("Canvas"));
        Type("click 100 100");
        Assert.True(Shown("Canvas") && Shown("Flask") && Shown("Petri"));
        Assert.False(Shown("Start"));
    }

    [Fact]
    public void MenuButtonsOpenTheirPanelCloseTheOpenOneAndToggle()
    {
        // Before the start click the menus are hidden, and pressing their buttons only returns a
        // "not showing" message.
        Assert.Contains("not showing", Type("press OpenMenuBg"));
        Type("click 400 300", "press OpenMenuBg", "press OpenMenuFlasks");
        Assert.True(Shown("menuFlasks"));
        Assert.False(Shown("menuBg"));
        Assert.Contains("not showing", Type("press ChangeColor 3"));
        // A second press on the same button closes its panel, and opening it has already closed
        // menuFlasks.
        Type("press OpenMenuBiome", "press OpenMenuBiome");
        Assert.False(Shown("menuBiome") || Shown("menuFlasks"));
    }

    [Fact]
    public void DecorationMenuFollowsTheHabitatAndIgnoresNone()
    {
        // With no habitat chosen yet, the decoration button leaves the biome menu open.
        Type("click 400 300", "press OpenMenuBiome", "press OpenMenuDecoration");
        Assert.True(Shown("menuBiome"));
        Assert.False(Shown("menuGrass") || Shown("menuWater") || Shown("menuGarden"));
        Type("press ChangeWater", "press OpenMenuDecoration");
        Assert.True(Shown("menuWater"));
        Assert.False(Shown("menuBiome"));
        Type("press OpenMenuBiome", "press ChangeGarden", "press OpenMenuDecoration");
        Assert.True(Shown("menuGarden"));
        Assert.False(Shown("menuBiome") || Shown("menuWater"));
    }

    [Fact]
    public void ColourButtonsSetTheBackgroundAndOtherIndicesLeaveIt()
    {
        Type("click 400 300", "press OpenMenuBg", "press ChangeColor 3");
        Color blue = Camera.main.backgroundColor;
        // Index 3 must give exactly RGB 22, 173, 212 out of 255. An index with no colour, such as
        // 7, keeps the current one.
        Assert.Equal((22 / 255f, 173 / 255f, 212 / 255f), (blue.r, blue.g, blue.b));
        Camera.main.GetComponent<ChangeBackground>().ChangeColor(7);
        Assert.Equal(blue, Camera.main.backgroundColor);
    }

    [Fact]
    public void ContainerChangeKeepsTheHabitatAndClearsDecorations()
    {
        Begin("Grass");
        // Each container switch must move the Grass habitat under the new container and empty
        // ObjectHolder.
        Type("press SetObjectGrass 0", "click 400 300", "press OpenMenuFlasks", "press ChangeVial");
        Assert.False(Shown("Petri"));
        Assert.Equal("Vial", GameObject.Find("Grass").transform.parent.gameObject.name);
        Assert.Empty(Holder);
        Type("press OpenMenuDecoration", "press SetObjectGrass 0", "click 400 300", "press OpenMenuFlasks", "press ChangeCube");
        Assert.False(Shown("Vial"));
        Assert.Equal("Cube", GameObject.Find("Grass").transform.parent.gameObject.name);
        Assert.Empty(Holder);
        Type("press ChangePetri");
        Assert.Equal("Petri", GameObject.Find("Grass").transform.parent.gameObject.name);
        Assert.Empty(Holder);
    }

    [Fact]
    public void SameHabitatKeepsDecorationsAndAnotherClearsThem()
    {
        Begin("Grass");
        // Re-choosing the current habitat keeps the one placed Fern. Choosing another habitat
        // removes it.
        Type("press SetObjectGrass 0", "click 400 300", "press OpenMenuBiome", "press ChangeGrass");
        Assert.Single(Holder);
        Type("press ChangeWater");
        Assert.Empty(Holder);
        Assert.True(Shown("Water"));
        Assert.False(Shown("Grass"));
    }

    [Fact]
    public void NewDecorationStartsBelowTheCentreOnItsSurfaceAndIsHeld()
    {
        Begin("Water");
        // A new decoration appears at the surface point under the pointer and then follows the
        // pointer while held.
        Type("move 400 590", "press SetObjectWater 1");
        Near(new Vector3(0, 1, 0), Clone("Leaf").position);
        Type("move 400 300");
        Near(new Vector3(0, 1, -2), Clone("Leaf").position);
        // Clicking below the surface discards the held Leaf. The new Shell is held unparented at
        // the origin.
        Type("click 400 590", "press SetObjectWaterBottom 0");
        Assert.Null(Clone("Leaf"));
        Near(Vector3.zero, Clone("Shell").position);
        Assert.Null(Clone("Shell").parent);
    }

    [Fact]
    public void PlacingDropsOffOthersDiscardsOffTheSurfaceAndPicksUpAgain()
    {
        Begin("Grass");
        // The second click lands on the placed Fern, so Moss stays held with no parent.
        Type("press SetObjectGrass 0", "click 400 300", "press SetObjectGrass 1", "click 400 300");
        Assert.Equal(Holder, Clone("Fern").parent);
        Assert.Null(Clone("Moss").parent);
        Type("move 600 300", "click 600 300");
        Assert.Equal(Holder, Clone("Moss").parent);
        // A placed decoration keeps the rotation it was given, 203.3 degrees about y, within 0.1.
        Assert.Equal(203.3f, Clone("Moss").eulerAngles.y, 0.1f);
        // Clicking the placed Moss picks it up again, and it follows the pointer past x 4.5.
        Type("click 600 300", "move 620 300");
        Assert.True(Clone("Moss").position.x > 4.5f);
        Type("click 400 590");
        Assert.Null(Clone("Moss"));
        Assert.Single(Holder);
    }

    [Fact]
    public void HeldDecorationTurnsRedWhileTouchingAnother()
    {
        Begin("Grass");
        // One 0.02 step lets the overlap check run. The same values dictionary is read again after
        // the move.
        Type("press SetObjectGrass 0", "click 400 300", "press SetObjectGrass 1", "wait 0.02");
        var values = Clone("Moss").GetComponent<Renderer>().sharedMaterial.values;
        Assert.Equal(0.5f, values["_Amount"]);
        Assert.Equal(Color.red, values["_Color"]);
        Type("move 600 300", "wait 0.02");
        Assert.Equal(0f, values["_Amount"]);
    }

    [Fact]
    public void PointingAtADecorationHighlightsIt()
    {
        Begin("Grass");
        Type("press SetObjectGrass 0", "click 400 300", "move 400 590");
        var values = Clone("Fern").GetComponent<Renderer>().sharedMaterial.values;
        Assert.Equal(0f, values["_Highlighted"]);
        Type("move 400 300");
        Assert.Equal(1f, values["_Highlighted"]);
    }

    [Fact]
    public void RightDragOrbitsScrollZoomsAndEscapeQuits()
    {
        Transform camera = Camera.main.transform;
        Type("drag 10 0");
        Near(new Vector3(-7.66f, 5, -6.43f), camera.position);
        Type("scroll 0.2");
        // The orbit keeps the start distance, since 7.66² + 5² + 6.43² ≈ 125, and a 0.2 scroll
        // brings the camera 1 closer.
        Assert.Equal(MathF.Sqrt(125) - 1, Vector3.Distance(Vector3.zero, camera.position), 3);
        Type("key escape");
        Assert.True(Player.quit);
    }

    [Fact]
    public void ScreenshotsAreSavedAndCaptureHidesTheCanvasForHalfASecond()
    {
        // A fresh temporary working directory guarantees the screenshot is the only file present.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Type("click 400 300", "key o");
        Assert.Matches(@"^Screenshot_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", Path.GetFileName(Directory.GetFiles(".").Single()));
        File.Delete(Directory.GetFiles(".").Single());
        Type("press Capture");
        Assert.Single(Directory.GetFiles("."));
        Assert.False(Shown("Canvas"));
        // The canvas is still hidden after 0.4 s and back after 0.5 s in total.
        Type("wait 0.4");
        Assert.False(Shown("Canvas"));
        Type("wait 0.1");
        Assert.True(Shown("Canvas"));
    }

    [Fact]
    public void EachListedRendererGetsItsOwnColourInABlock()
    {
        Type("wait 0.02");
        // Each listed renderer gets its colour in a property block. The shared material stays
        // untouched, so its values stay empty.
        Renderer a = GameObject.Find("Pebble -6").GetComponent<Renderer>(), b = GameObject.Find("Pebble 6").GetComponent<Renderer>();
        Assert.NotEqual(a.block["_Color"], b.block["_Color"]);
        Assert.Empty(a.sharedMaterial.values);
    }

    [Fact]
    public void WandererStaysInItsBoxRoundTheStart()
    {
        Transform wanderer = GameObject.Find("Wanderer").transform;
        Vector3 start = wanderer.position, last = start;
        float travelled = 0;
        // 1200 steps of 0.02 s simulate 24 s. Each step must stay within 3 on x and z and within 1
        // on y of the start, with 0.001 slack.
        for (int i = 0; i < 1200; i++)
        {
            Type("wait 0.02");
            travelled += Vector3.Distance(last, wanderer.position);
            last = wanderer.position;
            Assert.True(Math.Abs(last.x - start.x) <= 3.001f && Math.Abs(last.y - start.y) <= 1.001f && Math.Abs(last.z - start.z) <= 3.001f, $"{last}");
        }
        // Staying in the box is not enough; more than 10 units travelled proves it actually moves.
        Assert.True(travelled > 10);
    }
}
