// The start: does the engine host's part (scenes, frames, input, physics events, showing the screen) and no
// more. Commands come one a line on standard input; `show` prints the screen to standard output.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input at a fixed step of 1/30 s. Each input command runs one frame
/// after it so its effect is visible to the next `show`.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame the host runs advances time by exactly this much, so `wait 1` runs 30 frames.
    /// </summary>
    const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        string line;
        // At end of input the loop falls through to Quit. A `quit` command broadcasts it itself
        // and returns, so the quit broadcast happens once either way.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line.Trim()))
            {
                return;
            }
        }
        Quit();
    }

    /// <summary>
    /// Makes the scenes as the game loads them, starting with the first; the next frame loads it.
    /// </summary>
    public static void Start()
    {
        // Subscribed before LoadScene so the first scene also gets its objects built.
        SceneManager.sceneLoaded += (scene, mode) => MakeScene(scene.name);
        SceneManager.LoadScene("SampleScene");
    }

    /// <summary>
    /// Runs one command; false when the game quits.
    /// </summary>
    public static bool Run(string line)
    {
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        // The argument is everything after the first space, trimmed, so object names may contain
        // spaces.
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (cmd)
        {
            case "":
                break;
            case "wait":
                // Invariant culture keeps '.' as the decimal point whatever the machine's locale.
                Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "tap":
                string refused = Tap(arg);
                if (refused != null)
                {
                    Console.WriteLine("tap " + arg + " refused: " + refused);
                }
                // The frame runs even when the tap was refused, so time advances the same either
                // way.
                EngineLoop.RunFrame(FrameTime);
                break;
            case "down":
            case "up":
                Input.HostPress(cmd == "down");
                EngineLoop.RunFrame(FrameTime);
                break;
            case "hit":
            case "leave":
                Touch(arg, cmd == "hit");
                EngineLoop.RunFrame(FrameTime);
                break;
            case "pause":
                // Focus is lost before the pause is sent, and resume sends them in the reverse
                // order.
                EngineLoop.Broadcast("OnApplicationFocus", false);
                EngineLoop.Broadcast("OnApplicationPause", true);
                break;
            case "resume":
                EngineLoop.Broadcast("OnApplicationPause", false);
                EngineLoop.Broadcast("OnApplicationFocus", true);
                break;
            case "quit":
                Quit();
                return false;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.5 s gives 15 frames, 0.01 s gives none, and a negative time
        // runs nothing.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    static void Quit()
    {
        EngineLoop.Broadcast("OnApplicationQuit");
    }

    /// <summary>
    /// Each scene's objects with the inspector values the code expects.
    /// </summary>
    static void MakeScene(string name)
    {
        switch (name)
        {
            case "SampleScene":
                new GameObject("SampleLoad").AddComponent<SampleLoad>();
                break;
            case "Loading":
                GameObject loading = new GameObject("LoadingMgr");
                // Kept inactive while the component is added, so its Awake only runs after
                // isUsedData is set.
                loading.SetActive(false);
                loading.AddComponent<LoadingMgr>().isUsedData = true;
                loading.SetActive(true);
                new GameObject("AdsMgr").AddComponent<AdsMgr>();
                break;
            case "Game":
                GameObject data = new GameObject("DataMgr");
                data.SetActive(false);
                DataMgr dataMgr = data.AddComponent<DataMgr>();
                // Twelve cars with ids 1 to 12, each using its own id for all four sprites.
                for (int id = 1; id <= 12; id++)
                {
                    CarAttribute car = new CarAttribute();
                    car.carId = id;
                    car.carSpritesId = new int[] { id, id, id, id };
                    // 1 free, 2-4 coins, 5-6 video, 7-10 level, 11-12 gift.
                    car.carUnlockType = id <= 4 ? CarUnlockType.Coin : id <= 6 ? CarUnlockType.Video : id <= 10 ? CarUnlockType.Level : CarUnlockType.Gift;
                    // Indexed by id - 1. Coin cars get a price, and the other unlock types get a
                    // count.
                    car.unlockCount = new int[] { 0, 300, 600, 1200, 1, 1, 3, 6, 10, 15, 1, 1 }[id - 1];
                    dataMgr.carAttributes.Add(car);
                }
                data.SetActive(true);
                // CameraMgr finds the root named "Camera" and recolours all three child cameras.
                // The Light variants are empty objects.
                foreach (string root in new string[] { "Camera", "Light" })
                {
                    GameObject parent = new GameObject(root);
                    foreach (string variant in new string[] { "Sunny", "Dusk", "Night" })
                    {
                        GameObject child = new GameObject(variant);
                        child.transform.SetParent(parent.transform);
                        if (root == "Camera")
                        {
                            child.AddComponent<Camera>();
                        }
                    }
                }
                new GameObject("GameInit").AddComponent<GameInit>();
                break;
        }
    }

    /// <summary>
    /// The open pages: the active children of each root canvas.
    /// </summary>
    static List<Transform> Pages()
    {
        List<Transform> pages = new List<Transform>();
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
        {
            Transform root = canvas.transform;
            // Only root canvases count, because a nested canvas's children already appear under
            // the page that holds it.
            if (root.parent != null)
            {
                continue;
            }
            // Inactive children are included too; Show and Tap check activity themselves.
            for (int i = 0; i < root.childCount; i++)
            {
                pages.Add(root.GetChild(i));
            }
        }
        return pages;
    }

    /// <summary>
    /// Taps a button as a finger would; the reason when it is refused, else null.
    /// </summary>
    public static string Tap(string path)
    {
        EventSystem events = EventSystem.current;
        if (events == null || !events.isActiveAndEnabled)
        {
            return "UI input is off";
        }
        int slash = path.IndexOf('/');
        string pageName = slash < 0 ? path : path.Substring(0, slash);
        Transform page = Pages().Find(p => p.name == pageName);
        // A path is "Page" for the page itself, or "Page/child/grandchild" for an object below it.
        Transform target = page == null ? null : slash < 0 ? page : page.Find(path.Substring(slash + 1));
        if (target == null)
        {
            return "no such object";
        }
        if (!target.gameObject.activeInHierarchy)
        {
            return "not active";
        }
        Button button = target.GetComponent<Button>();
        if (button == null)
        {
            return "not a button";
        }
        // These checks stand in for what would block a real click. onClick is invoked directly, so
        // overlays covering the button are not considered.
        if (!button.interactable || !button.enabled)
        {
            return "not interactable";
        }
        button.onClick.Invoke();
        return null;
    }

    /// <summary>
    /// Every body with a Rigidbody starts or stops touching the objects named `name`.
    /// </summary>
    static void Touch(string name, bool start)
    {
        List<GameObject> others = new List<GameObject>();
        // FindObjectsOfType skips inactive objects, so hidden objects with this name are not
        // touched.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name)
            {
                others.Add(t.gameObject);
            }
        }
        // Nothing is sent when no object matches, but the command still runs its frame.
        if (others.Count == 0)
        {
            Console.WriteLine("no object named " + name);
        }
        foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
        {
            foreach (GameObject other in others)
            {
                Collider collider = other.GetComponent<Collider>();
                bool trigger = collider != null && collider.isTrigger;
                // The message goes to each body, not to the named object. A trigger collider gets
                // OnTrigger* with the Collider, and anything else gets OnCollision*.
                // DontRequireReceiver lets bodies without a handler pass.
                body.gameObject.SendMessage(trigger ? (start ? "OnTriggerEnter" : "OnTriggerExit") : (start ? "OnCollisionEnter" : "OnCollisionExit"),
                    trigger ? (object)collider : new Collision(other), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Each open page and, in order, its active texts and buttons.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("== screen ==\n");
        foreach (Transform page in Pages())
        {
            if (page.gameObject.activeInHierarchy)
            {
                screen.AppendLine("[" + page.name + "]");
                ShowChildren(page, "", screen);
            }
        }
        EventSystem events = EventSystem.current;
        if (events == null || !events.isActiveAndEnabled)
        {
            screen.AppendLine("(UI input off)");
        }
        return screen.ToString();
    }

    static void ShowChildren(Transform parent, string path, StringBuilder screen)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // activeSelf is enough here, because the page is already active in the hierarchy and
            // the walk never descends into inactive children.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // Paths are relative to the page and use '/', so "[Page]" plus this path is what Tap
            // takes.
            string childPath = path + child.name;
            Text text = child.GetComponent<Text>();
            // Empty texts are left out. A button with a label prints both lines.
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                screen.AppendLine("  " + childPath + ": " + text.text);
            }
            if (child.GetComponent<Button>() != null)
            {
                screen.AppendLine("  <" + childPath + ">");
            }
            ShowChildren(child, childPath + "/", screen);
        }
    }
}
