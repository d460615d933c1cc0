// The host's part of the Unity player: it builds the scene the scripts expect, in code, with blank
// placeholders for art, runs its frames and hands them the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TormeNia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Main reads one command per line, and Run either changes the static Input state, looks up a
/// button to click, or prints the scene. It then advances the shared Player scene by one frame of
/// 1/60 s, or by as many frames as wait asks for. Build must come first: it resets Player and
/// Input, and every frame ray-casts from the camera it tags. Menu and flask buttons are wired
/// straight to the scripts' methods, so press reaches them only by name and only while they are
/// active.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every command but wait and show advances the scene by one such frame; wait 0.5 runs 0.5 /
    /// (1/60) = 30 of them.
    /// </summary>
    const float FrameTime = 1f / 60;

    public static void Main()
    {
        Build();
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Run(line));
            }
            catch (FormatException)
            {
                // A missing or unreadable number word makes float.Parse throw in Run; the line is
                // reported and reading goes on.
                Console.WriteLine($"refused, numbers are missing: {line}");
            }
        }
    }

    public static void Build()
    {
        Player.Clear();
        // The stub's layer table leaves 6 and 7 blank. Naming them lets GetMask("Ground") give 1
        // << 6 = 64, which matches the layers that Surface and Decoration assign.
        LayerMask.layers[6] = "Ground";
        LayerMask.layers[7] = "Objects";
        // This is the centre of the 800 x 600 screen that ScreenPointToRay assumes, so the first
        // rays run straight along the camera's view.
        Input.mousePosition = new Vector3(400, 300, 0);

        GameObject camera = Make("Main Camera");
        GameObject start = Make("Start");
        // Canvas and Flask start inactive, so their behaviours get no Start or Update and press
        // refuses their buttons until a script activates them; StartGame is handed both.
        GameObject canvas = Make("Canvas", active: false);
        GameObject flask = Make("Flask", active: false);
        GameObject holder = Make("ObjectHolder");
        // Camera.main finds the camera by this tag, and every Frame ray-casts from Camera.main for
        // mouse hover.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 5, -10);
        camera.transform.LookAt(Vector3.zero);
        camera.AddComponent<Camera>();
        camera.AddComponent<MoveCamera>();
        var background = camera.AddComponent<ChangeBackground>();
        var screenshot = camera.AddComponent<TakeScreenshot>();
        screenshot.canvas = canvas;
        var startGame = start.AddComponent<StartGame>();
        startGame.canvas = canvas;
        startGame.flask = flask;

        var ui = canvas.AddComponent<UIManager>();
        // Each button is a child object named after its handler, and that name is what press looks
        // it up by.
        AddButton(canvas, "OpenMenuBg", ui.OpenMenuBg);
        AddButton(canvas, "OpenMenuFlasks", ui.OpenMenuFlasks);
        AddButton(canvas, "OpenMenuBiome", ui.OpenMenuBiome);
        AddButton(canvas, "OpenMenuDecoration", ui.OpenMenuDecoration);
        AddButton(canvas, "Capture", screenshot.Capture);
        ui.menuBg = Make("menuBg", canvas, false);
        ui.menuFlasks = Make("menuFlasks", canvas, false);
        ui.menuBiome = Make("menuBiome", canvas, false);
        ui.menuGrass = Make("menuGrass", canvas, false);
        ui.menuWater = Make("menuWater", canvas, false);
        ui.menuGarden = Make("menuGarden", canvas, false);
        AddButtons(ui.menuBg, "ChangeColor", 7, background.ChangeColor);

        var change = flask.AddComponent<ChangeFlask>();
        change.Petri = Container(flask, "Petri", true);
        change.Vial = Container(flask, "Vial", false);
        change.Bottle = Container(flask, "Bottle", false);
        change.Dome = Container(flask, "Dome", false);
        change.Cube = Container(flask, "Cube", false);
        AddButton(ui.menuFlasks, "ChangePetri", change.ChangePetri);
        AddButton(ui.menuFlasks, "ChangeVial", change.ChangeVial);
        AddButton(ui.menuFlasks, "ChangeBottle", change.ChangeBottle);
        AddButton(ui.menuFlasks, "ChangeDome", change.ChangeDome);
        AddButton(ui.menuFlasks, "ChangeCube", change.ChangeCube);
        AddButton(ui.menuBiome, "ChangeGrass", change.ChangeGrass);
        AddButton(ui.menuBiome, "ChangeWater", change.ChangeWater);
        AddButton(ui.menuBiome, "ChangeGarden", change.ChangeGarden);

        var creator = Make("ObjectCreator").AddComponent<CreateObject>();
        creator.ObjHolder = holder.transform;
        creator.GrassObjects.AddRange(new[] { Decoration("Fern"), Decoration("Moss") });
        creator.WaterObjects.AddRange(new[] { Decoration("Lily", "Floaty"), Decoration("Leaf", "Floaty") });
        creator.WaterGroundObjects.AddRange(new[] { Decoration("Shell"), Decoration("Coral") });
        creator.GardenObjects.AddRange(new[] { Decoration("Flower"), Decoration("Mushroom") });
        // The button count follows each list's length, so a decoration added above gets its button
        // as well.
        AddButtons(ui.menuGrass, "SetObjectGrass", creator.GrassObjects.Count, creator.SetObjectGrass);
        AddButtons(ui.menuWater, "SetObjectWater", creator.WaterObjects.Count, creator.SetObjectWater);
        AddButtons(ui.menuWater, "SetObjectWaterBottom", creator.WaterGroundObjects.Count, creator.SetObjectWaterBottom);
        AddButtons(ui.menuGarden, "SetObjectGarden", creator.GardenObjects.Count, creator.SetObjectGarden);

        GameObject wanderer = Make("Wanderer");
        wanderer.transform.position = new Vector3(0, 3, 0);
        wanderer.AddComponent<SimpleMoveExample>();
        GameObject pebbles = Make("Pebbles");
        pebbles.AddComponent<SimpleGPUInstancingExample>().Objects = new[]
        {
            Pebble(pebbles, -6, new Color(0.6f, 0.5f, 0.4f, 1)),
            Pebble(pebbles, 6, new Color(0.4f, 0.5f, 0.6f, 1)),
        };
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        made.SetActive(active);
        return made;
    }

    static void AddButton(GameObject panel, string name, UnityAction call) => Make(name, panel).AddComponent<Button>().onClick.AddListener(call);

    static void AddButtons(GameObject panel, string handler, int count, Action<int> call)
    {
        for (int i = 0; i < count; i++)
        {
            // Each pass takes its own copy, because the lambdas would otherwise share the one loop
            // variable and all call with count.
            int index = i;
            AddButton(panel, $"{handler} {i}", () => call(index));
        }
    }

    // Each container holds every habitat: a 10 x 10 floor on Ground, and for Water a surface above it.
    static GameObject Container(GameObject flask, string name, bool shown)
    {
        GameObject container = Make(name, flask, shown);
        foreach (string biome in new[] { "Grass", "Water", "Garden" })
        {
            // Habitats start inactive, and while inactive their colliders drop out of ray casts
            // and contacts.
            GameObject habitat = Make(biome, container, false);
            Surface(habitat, "Floor", 0, 6);
            if (biome == "Water")
                Surface(habitat, "Surface", 1, 4);
        }
        return container;
    }

    /// <summary>
    /// A box of height zero is still found by Physics.Raycast, where the y slab gives a single
    /// entry distance. It never overlaps anything in the contact test, which needs more than 1e-4
    /// on every axis.
    /// </summary>
    static void Surface(GameObject habitat, string name, float y, int layer)
    {
        GameObject surface = Make(name, habitat);
        surface.layer = layer;
        surface.transform.position = new Vector3(0, y, 0);
        surface.AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
    }

    // A prefab: a blank 1 x 1 x 1 box kept out of the scene for CreateObject to clone.
    static GameObject Decoration(string name, string tag = "Untagged")
    {
        var decoration = new GameObject(name) { tag = tag, layer = 7 };
        // Outside Player.roots the prefab is left out of Objects(), so it gets no frames, contacts
        // or hover and Show skips it. Clones made by Instantiate register as roots as usual.
        Player.roots.Remove(decoration.transform);
        decoration.AddComponent<BoxCollider>();
        decoration.AddComponent<Rigidbody>();
        decoration.AddComponent<Renderer>();
        decoration.AddComponent<DetectCollision>();
        decoration.AddComponent<highlightAnimated>();
        return decoration;
    }

    static SimpleGPUInstancingComponent Pebble(GameObject pebbles, float x, Color color)
    {
        GameObject pebble = Make($"Pebble {x}", pebbles);
        pebble.transform.position = new Vector3(x, 0, 0);
        return new SimpleGPUInstancingComponent { ObjectRenderer = pebble.AddComponent<Renderer>(), ObjectColor = color };
    }

    public static string Run(string line)
    {
        // Empty words are dropped, and rest rejoins the words after the first with single spaces,
        // so "press  SetObjectGrass   1" gives rest = "SetObjectGrass 1".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(' ', words.Skip(1));
        // A missing word parses as an empty string, which throws FormatException for Main to
        // report; the invariant culture always reads 0.5 with a dot.
        float Number(int i) => float.Parse(words.ElementAtOrDefault(i) ?? "", CultureInfo.InvariantCulture);
        Action click = null;
        switch (words.FirstOrDefault())
        {
            case "move":
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                break;
            case "click":
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                // The left button is both held and newly pressed. The Input.Clear at the end of
                // Frame releases it, so a click lasts one frame.
                Input.buttons[0] = Input.buttonsDown[0] = true;
                break;
            case "drag":
                // The right button is held, with the mouse deltas, for one frame; the mouse
                // position itself stays where it was.
                Input.buttons[1] = true;
                Input.axes["Mouse X"] = Number(1);
                Input.axes["Mouse Y"] = Number(2);
                break;
            case "scroll":
                Input.axes["Mouse ScrollWheel"] = Number(1);
                break;
            case "key":
                // The whole rest is the key name, so "key LeftControl" is what
                // GetKey(KeyCode.LeftControl) matches; it too lasts one frame.
                Input.keys.Add(rest);
                break;
            case "press":
                // This takes the first object in scene order with that name and a Button, shown or
                // not, so a hidden button gets its own refusal below.
                GameObject button = Player.Objects().FirstOrDefault(g => g.name == rest && g.GetComponent<Button>() != null);
                if (button == null)
                    return $"refused, no button is named {rest}\n";
                if (!button.activeInHierarchy)
                    return $"refused, {rest} is not showing\n";
                // The click is not run here but handed to Frame, which calls it after Start,
                // contacts and hover and before Update.
                click = button.GetComponent<Button>().onClick.Invoke;
                break;
            case "wait":
                // Frames are counted by rounding: 0.5 s gives 30, 0.01 s gives round(0.6) = 1, and
                // zero or a negative time gives none; a quit stops the count early.
                for (int i = (int)MathF.Round(Number(1) / FrameTime); i > 0 && !Player.quit; i--)
                    Player.Frame(FrameTime);
                return "";
            case "show":
                return Show();
            default:
                return $"refused, unknown command: {line}\n";
        }
        Player.Frame(FrameTime, click);
        return "";
    }

    /// <summary>
    /// Writes each shown object depth first, two spaces per level, with its world position and,
    /// where it has a renderer, its material and block values.
    /// </summary>
    static string Show()
    {
        var text = new StringBuilder();
        void Write(Transform t, int depth)
        {
            // An inactive object is left out together with everything under it.
            if (!t.gameObject.activeSelf)
                return;
            text.Append(' ', depth * 2).Append($"{t.gameObject.name} {t.position}");
            var renderer = t.GetComponent<Renderer>();
            if (renderer != null)
                text.Append($" material {{{Values(renderer.sharedMaterial.values)}}} block {{{Values(renderer.block)}}}");
            text.AppendLine();
            foreach (Transform child in t)
                Write(child, depth + 1);
        }
        Player.roots.ForEach(t => Write(t, 0));
        return text.AppendLine($"background {Camera.main.backgroundColor}").ToString();
    }

    static string Values(Dictionary<string, object> values) => string.Join(", ", values.Select(v => $"{v.Key}={v.Value}"));
}
