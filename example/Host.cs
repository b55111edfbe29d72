// The start: plays the Unity engine's part, building the scenes and running a frame per input line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Drives the game scripts from text commands, standing in for the engine loop. Start builds the
// menu scene, and each input line then goes to Step, which sets input or game state, runs one or
// more frames and prints a one-line summary of the scene. Each Frame advances the shared clock,
// calls Update on active objects, runs due Invoke calls, clears one-frame input and builds any
// scene a script asked to load. Build replaces the whole object list and the picker, launcher and
// menu fields, and Show reads the layout Build made.
Host.Start();
for (string line; (line = Console.ReadLine()) != null; )
{
    Host.Step(line);
}

public static class Host
{
    /// <summary>
    /// Holds the current scene's objects in creation order, so index 0 is the levels holder or the
    /// ball.
    /// </summary>
    public static List<GameObject> objects = new();
    static MenuController menu;
    static levelSelect picker;
    static BallLauncher launcher;

    public static void Start()
    {
        // Build indexes 0 and 1 are the menu and the picker, and level n has index n + 1, so
        // loading scene "1" builds index 2.
        SceneManager.scenes = ["menu", "levels", .. Enumerable.Range(1, 100).Select(n => n.ToString())];
        Build(0);
        Console.WriteLine(Show());
    }

    public static void Step(string line)
    {
        string[] word = line.Split(' ');
        // A command with two numbers carries a screen position, e.g. "drag 100 0" gives (100, 0,
        // 0); other commands keep the last position.
        Vector3 mouse = word.Length > 2 ? new(float.Parse(word[1]), float.Parse(word[2]), 0) : Input.mousePosition;
        // Only wait extends the run: at time 1.0, "wait 0.5" gives end 1.5. Every other command
        // runs exactly one frame.
        float end = Time.time + (word[0] == "wait" ? float.Parse(word[1]) : 0);
        switch (word[0])
        {
            case "click":
                // A level button counts only if its transform name matches and it is interactable;
                // it becomes the selected object before buttonClick is called.
                if (picker?.allLevels.FirstOrDefault(b => b.transform.name == word[1]) is { interactable: true } button)
                {
                    EventSystem.current.currentSelectedGameObject = button.gameObject;
                    picker.buttonClick();
                }
                // In a level only home and mute reach the scripts. Elsewhere the word is sent to
                // every active object as a method name, so "click play" calls each method named
                // play.
                if (!launcher || word[1] is "home" or "mute")
                {
                    Active().ForEach(o => o.SendMessage(word[1]));
                }
                break;
            case "press":
                Input.mouseDown = Input.mouse = true;
                break;
            case "drag":
                // Uses the move since the last command, scaled by 0.1: from x 0, "drag 100 0"
                // gives 10.
                Input.mouseX = (mouse.x - Input.mousePosition.x) * 0.1f;
                break;
            case "release":
                Input.mouse = false;
                Input.mouseUp = true;
                break;
            case "key":
                Input.key = word[1];
                break;
            case "fall":
                launcher?.transform.position = new(0, -1, 0);
                break;
            case "stop":
                launcher?.GetComponent<Rigidbody>().velocity = default;
                break;
            case "hit":
                // Uses the first object with the given tag, e.g. "hit wall"; without one, the
                // Collision holds null.
                launcher?.gameObject.SendMessage("OnCollisionEnter", new Collision(objects.Find(o => o.tag == word[1])));
                break;
        }
        // Stored only after the switch so that drag can compare against the previous position.
        Input.mousePosition = mouse;
        do
        {
            Frame();
        }
        while (Time.time < end);
        Console.WriteLine(Show());
    }

    /// <summary>
    /// Returns a copy, so the object list may change while messages are being sent.
    /// </summary>
    static List<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

    static void Frame()
    {
        Time.time += Time.deltaTime;
        Active().ForEach(o => o.SendMessage("Update"));
        // The due calls are copied first, so removing each inside the loop is allowed; calls
        // queued while they run wait for a later frame.
        foreach (var invoke in MonoBehaviour.invokes.Where(i => i.time <= Time.time).ToList())
        {
            MonoBehaviour.invokes.Remove(invoke);
            invoke.call();
        }
        // Cleared after Update, so each press, release, drag or key is seen by one frame only; the
        // held button stays set until release.
        Input.mouseDown = Input.mouseUp = false;
        Input.mouseX = 0;
        Input.key = null;
        // A load requested this frame is built only after every script has run; Build then runs
        // one more Frame.
        if (SceneManager.loaded >= 0)
        {
            Build(SceneManager.loaded);
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject o = new(name);
        o.transform.SetParent(parent?.transform);
        objects.Add(o);
        return o;
    }

    static void Build(int index)
    {
        // Pending Invoke calls of the old scene are dropped, so none fires into the new one.
        objects.Clear();
        MonoBehaviour.invokes.Clear();
        SceneManager.active = index;
        // Set back to -1 so that the same load is not built again on the next frame.
        SceneManager.loaded = -1;
        picker = index == 1 ? Make("levels").AddComponent<levelSelect>() : null;
        launcher = index > 1 ? Make("ball").AddComponent<BallLauncher>() : null;
        // Level scenes get a menu controller too, so home and mute clicks there reach it.
        menu = picker ? null : Make("menu").AddComponent<MenuController>();
        if (menu)
        {
            menu.muteObj = Make("mute").AddComponent<Image>();
            menu.nMute = new Sprite { name = "sound on" };
            menu.yMute = new Sprite { name = "sound off" };
        }
        if (index == 0)
        {
            menu.credits = Make("credits");
            menu.credits.AddComponent<Animator>();
            // Being inactive, the credits get no Awake, Start or Update until shown.
            menu.credits.SetActive(false);
            Make("vibrator").AddComponent<vibrator>();
            Make("ads").AddComponent<AdManager>().gameId = "example";
        }
        if (picker)
        {
            // Makes 100 level buttons, each with a Text label child, so the last label is the last
            // object in the list.
            picker.allLevels = Enumerable.Range(0, 100).Select(i =>
            {
                GameObject button = Make("button", picker.gameObject);
                Make("label", button).AddComponent<Text>();
                return button.AddComponent<Button>();
            }).ToArray();
        }
        if (launcher)
        {
            GameObject ball = launcher.gameObject, wall = Make("wall");
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<AudioSource>();
            // The aim must be the ball's first child, because Show reads it with GetChild(0).
            Make("aim", ball).AddComponent<SpriteRenderer>();
            Make("heart", ball);
            Make("heart", ball);
            Make("heart", ball);
            launcher.winParticle = Make("win particle");
            launcher.winParticle.SetActive(false);
            launcher.hoop = new AudioClip { name = "hoop" };
            launcher.baseMat = new Material();
            launcher.colMat = new Material { name = "hit" };
            launcher.level = Make("level").AddComponent<Text>();
            wall.tag = "wall";
            wall.AddComponent<MeshRenderer>().material = new Material { name = "plain" };
            Make("finish").tag = "Finish";
        }
        // Every Awake runs before any Start, and one frame follows so that first Updates are done
        // before Show.
        Active().ForEach(o => o.SendMessage("Awake"));
        Active().ForEach(o => o.SendMessage("Start"));
        Frame();
    }

    static string Show()
    {
        string scene = SceneManager.GetActiveScene().name;
        if (picker)
        {
            // Lists the interactable button names, e.g. "levels: open 1 2".
            return $"{scene}: open {string.Join(" ", picker.allLevels.Where(b => b.interactable).Select(b => b.transform.name))}";
        }
        if (!launcher)
        {
            return $"{scene}: mute icon {menu.muteObj.sprite.name}, credits {(menu.credits.activeInHierarchy ? "shown" : "hidden")}";
        }
        Transform ball = launcher.transform, aim = ball.GetChild(0);
        return $"{launcher.level.text}, hearts {objects.Count(o => o.name == "heart" && o.activeInHierarchy)}"
            + (aim.GetComponent<SpriteRenderer>().enabled ? $", aim {aim.localScale.y}" : "")
            + $", turn {ball.eulerAngles.y}, velocity {launcher.GetComponent<Rigidbody>().velocity}"
            + (launcher.winParticle.activeInHierarchy ? ", win particle" : "")
            + $", wall {objects.Find(o => o.tag == "wall").GetComponent<MeshRenderer>().material.name}";
    }
}
