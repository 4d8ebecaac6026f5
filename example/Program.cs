// The start: does the engine's part and no more. It builds the scenes in code, runs frames and turns
// typed commands into the input the scripts read.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game without a window. Start registers Build as the scene builder and loads the start
// scene. Each console line then goes to Do, which pokes the menu or the input, advances frames of
// 1/16 s, and answers with State's summary of the live objects. Build makes a camera and a menu
// for every scene, and for SampleScene it also makes the path, the inactive prefabs, the spawner
// and the UI objects the scripts look up. Quitting goes through Application.quitting, which sets
// quit.
Game.Start();
Console.WriteLine("commands: start, pause, resume, end, wait SECONDS, click X Y, tower, drag X Y");
Console.WriteLine(Game.State());
// The loop stops at end of input, or after printing the result of the command that raised
// quitting.
for (string line; !Game.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Game.Do(line));

public static class Game
{
    public static string scene;
    public static bool quit;

    public static void Start()
    {
        SceneManager.builder = Build;
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("start_scene");
    }

    /// <summary>
    /// Engine.Active walks only objects whose whole parent chain is active, so objects under the
    /// inactive Prefabs object are never returned.
    /// </summary>
    static T[] All<T>() => UnityEngine.Object.FindObjectsOfType<T>();

    static void Frames(float seconds)
    {
        // The count is rounded up: "wait 3" runs 48 frames, "wait 0.1" runs 2 (1.6 rounded up),
        // and zero or a negative number runs none.
        for (int i = 0; i < seconds * 16; i++) Engine.Frame(1 / 16f);
    }

    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An argument that is missing or not a number leaves 0, so a bare "wait" runs no frames.
        float.TryParse(words.ElementAtOrDefault(1), out var x);
        float.TryParse(words.ElementAtOrDefault(2), out var y);
        // Build puts a MainMenu in every scene; indexing [0] throws if none is active.
        var menu = All<MainMenu>()[0];
        switch (words.FirstOrDefault())
        {
            case "start": menu.StartGame(); Frames(0.0625f); break; // a loaded scene shows after its first frame
            case "pause": menu.PauseGame(); break;
            case "resume": menu.ResumeGame(); break;
            case "end": menu.EndGame(); break;
            case "wait": Frames(x); break;
            // Engine.Frame sets buttonDown back to -1 at the end of each frame, so the press lasts
            // exactly this one frame.
            case "click": Input.mousePosition = new Vector3(x, y, 0); Input.buttonDown = 0; Frames(0.0625f); break;
            // Calls the handler directly at the current mouse position, without running a frame;
            // it does nothing if no MouseGet is active.
            case "tower": All<MouseGet>().FirstOrDefault()?.OnPointerDown(new PointerEventData { position = Input.mousePosition }); break;
            case "drag": Drag(x, y); break;
            // An empty line also lands here, because FirstOrDefault gives null.
            default: return "unknown command: " + line;
        }
        return State();
    }

    // Press, begin, a frame at X Y, then the drop.
    static void Drag(float x, float y)
    {
        // Press and begin happen at the icon's own position, so the pointer starts on it. The
        // frame between OnDrag and OnEndDrag lets Update scripts see the mouse at X Y before the
        // drop.
        var icon = All<Dragging>().FirstOrDefault();
        if (icon == null) return;
        var from = icon.transform.position;
        var pointer = new PointerEventData { position = Input.mousePosition = from };
        icon.OnPointerDown(pointer);
        icon.OnBeginDrag(pointer);
        pointer.position = Input.mousePosition = new Vector3(x, y, 0);
        icon.OnDrag(pointer);
        Frames(0.0625f);
        icon.OnEndDrag(pointer);
    }

    /// <summary>
    /// Any scene other than SampleScene reports only its name. In SampleScene it reports something
    /// like "SampleScene | Cheese: 20 | enemies: ... | defenders: 0 | tower hidden". The defender
    /// prefab is inactive, so it is not counted.
    /// </summary>
    public static string State() => scene != "SampleScene" ? scene : string.Join(" | ", scene,
        All<Cheese>()[0].GetComponent<Text>().text,
        "enemies: " + string.Join(", ", All<Enemy>().Select(e => $"{e.transform.position} hp {e.health}")),
        "defenders: " + All<MouseActions>().Length,
        "tower " + (All<TowerManager>()[0].GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden"));

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        // Setting the parent before the position matters: the position setter subtracts the
        // parent's position, so x and y end up as world coordinates.
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static void Hidden(GameObject target) => target.AddComponent<Image>().enabled = false;

    static void Build(string name)
    {
        scene = name;
        Make("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Make("Menu").AddComponent<MainMenu>();
        // Every other scene holds only the camera and the menu.
        if (name != "SampleScene") return;

        var path = Make("WayPoints").AddComponent<WayPoints>().transform;
        // The children are added in this order, so GetChild indexes follow the path order.
        foreach (var (px, py) in new[] { (-6f, 4f), (5f, 4f), (5f, -4f), (-6f, -4f) }) Make("Point", path, px, py);

        // Prefabs stay out of play; only their copies run.
        var prefabs = Make("Prefabs");
        // An inactive root keeps every descendant out of Active and Find.
        prefabs.SetActive(false);
        var enemy = Make("Enemy", prefabs.transform);
        enemy.tag = "Enemy";
        enemy.AddComponent<Collider2D>();
        var animator = enemy.AddComponent<Animator>();
        // The Engine advances this clip and, after 1 s, sends "Die" to the behaviours on the
        // enemy.
        animator.clips["enemy_death"] = (1f, "Die");
        enemy.AddComponent<Enemy>().controller = animator;
        // The health bar is the enemy's first child, and an x scale of 6 stands for a full bar.
        Make("HealthBar", enemy.transform).transform.localScale = new Vector3(6, 1, 1);
        var shooter = Make("Defender", prefabs.transform).AddComponent<MouseActions>();
        shooter.attackRadius = 3;
        var bullet = Make("Bullet", shooter.transform);
        // Instantiate remaps this reference, so each copied defender points at its own inactive
        // bullet.
        bullet.SetActive(false);
        bullet.AddComponent<Collider2D>().radius = 0.1f;
        shooter.bullet = bullet.AddComponent<Bullet>();

        // The spawner sits on the first waypoint.
        Make("Spawner", null, -6, 4).AddComponent<Spawner>().enemyPrefab = enemy;
        var label = Make("CheeseLabel");
        label.AddComponent<Text>().text = "Cheese: 20";
        label.AddComponent<Cheese>();
        var cursor = Make("AttackerMouse");
        Hidden(cursor);
        Hidden(Make("Down", cursor.transform));
        Hidden(Make("Up", cursor.transform));
        var icon = Make("DefenderIcon", null, 740, 60).AddComponent<Dragging>();
        icon.MouseObject = shooter.gameObject;
        icon.worldObject = Make("Preview");
        Hidden(Make("TowerImage", Make("TowerButton").AddComponent<MouseGet>().transform, -4, -2));
        // An active root object named Bullet. The defender's bullet lies under the inactive
        // prefabs, so a search by the name Bullet finds only this one.
        Make("Bullet");
        // The tower shares TowerImage's world position, and State reports whether its
        // SpriteRenderer is enabled.
        var tower = Make("Tower", null, -4, -2);
        tower.AddComponent<SpriteRenderer>();
        tower.AddComponent<TowerManager>();
    }
}
