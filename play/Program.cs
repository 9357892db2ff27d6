/*
 * Turns lines read from standard input into simulated player input and advances the game with
 * Player.Frame. Main registers the scene builders, requests the Start scene and runs one frame, so
 * the scene exists before the first command is read. Run splits each command by its first word.
 * Pointer commands find their target with Resolve, then either set shared input state (Input,
 * EventSystem.current, Player.ColliderUnderPointer) or call the object's handlers directly, and
 * then run frames so the scripts' Update methods see the change. Show runs no frame: it prints the
 * active UI tree, the pillars and camera when in Main, SuperDebug's lines and the mountain's
 * state.
 */
using System;
using System.Globalization;
using SuperLibrary.ToolKit.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: starts the game at the Start scene, runs frames, passes the commands read from
/// standard input in as the user's input and prints what the screen shows. The end of input quits as Exit does.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Builders must be registered first: LoadScene only records the name, and the next frame
        // looks the builder up by that name.
        Scenes.Register();
        SceneManager.LoadScene("Start");
        // The pending load is applied in this frame, so the Start scene is built and its scripts'
        // Start methods run before any command.
        Player.Frame();
        string line;
        // Quitted is checked before each read, so after a command that quits, such as clicking
        // Exit, no further line is consumed.
        while (!Player.Quitted && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries keeps repeated spaces from producing empty words. A blank line
            // gives no words, and Run ignores it.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                // A missing argument throws IndexOutOfRangeException from words[n], and a
                // non-number throws FormatException from float.Parse; either way the line is
                // reported and reading goes on. Any other exception ends the run.
                Console.WriteLine("can't read the command: " + line);
            }
        }
        if (!Player.Quitted)
        {
            // If input ends without a quit, Quit still runs, so the prefs are saved as on Exit.
            Application.Quit();
        }
    }

    private static void Run(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        // Forms: click path, tap path, drag dx dy, scroll amount, pinch distance, hover path,
        // press path seconds, wait seconds, show.
        switch (words[0])
        {
            case "click": Click(words[1]); break;
            case "tap": Tap(words[1]); break;
            case "drag": Drag(Number(words[1]), Number(words[2])); break;
            case "scroll":
                // The wheel delta is set before exactly one frame, so scripts read it in that
                // frame's Update.
                Input.mouseScrollDelta = new Vector2(0f, Number(words[1]));
                Player.Frame();
                break;
            case "pinch": Pinch(Number(words[1])); break;
            case "hover": Hover(words[1]); break;
            case "press": Press(words[1], Number(words[2])); break;
            case "wait": Wait(Number(words[1])); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    private static float Number(string word)
    {
        // Invariant culture makes the decimal separator a point on every machine.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Wait(float seconds)
    {
        // Frame count is seconds divided by 0.02, rounded: wait 1.5 runs 75 frames, wait 0.004
        // runs none, and a negative time runs none. The loop stops early if a frame quits.
        for (int i = (int)Math.Round(seconds / Player.FrameTime); i > 0 && !Player.Quitted; i--)
        {
            Player.Frame();
        }
    }

    /// <summary>
    /// The object at a path from a root, inactive ones too; says so when there is none.
    /// </summary>
    private static GameObject Resolve(string path)
    {
        // Splits at the first slash only: "Canvas/ButtonContainer/Start" gives root "Canvas" and
        // the relative path "ButtonContainer/Start" for Transform.Find.
        string[] parts = path.Split('/', 2);
        foreach (Transform root in Player.Roots)
        {
            // A root with the right name whose Find fails does not end the search, so another root
            // with the same name can still match.
            Transform found = root.name != parts[0] ? null : parts.Length == 1 ? root : root.Find(parts[1]);
            if (found != null)
            {
                return found.gameObject;
            }
        }
        Console.WriteLine("nothing at " + path);
        return null;
    }

    private static void Click(string path)
    {
        GameObject target = Resolve(path);
        // A missing object, a missing Button, an object inactive in the hierarchy and a
        // non-interactable button are all refused. A missing object prints both "nothing at" and
        // "refused".
        Button button = target == null ? null : target.GetComponent<Button>();
        if (button == null || !target.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine("refused: " + path + " can't be clicked");
            return;
        }
        // onClick is invoked directly, not through pointer events; the frame after it lets Update
        // react.
        button.onClick.Invoke();
        Player.Frame();
    }

    /// <summary>
    /// Pointer over the object's collider, button down one frame, up the next.
    /// </summary>
    private static void Tap(string path)
    {
        GameObject target = Resolve(path);
        if (target == null)
        {
            return;
        }
        // Marks the pointer as off the UI, unlike hover and press.
        EventSystem.current.PointerOverUI = false;
        // Raycasts report this collider. It is null if the target has none, and then the tap hits
        // nothing.
        Player.ColliderUnderPointer = target.GetComponent<Collider>();
        Input.mouseButtonDown = true;
        // Down and up are set before separate frames, so the press and the release are seen one
        // frame apart.
        Player.Frame();
        Input.mouseButtonUp = true;
        Player.Frame();
        // Cleared so that later raycasts no longer hit the target.
        Player.ColliderUnderPointer = null;
    }

    private static void Drag(float dx, float dy)
    {
        EventSystem.current.PointerOverUI = false;
        // The drag starts from the pointer's current position.
        Vector3 start = Input.mousePosition;
        Input.mouseButtonDown = true;
        Player.Frame();
        for (int i = 1; i <= 10; i++)
        {
            // Ten equal steps: drag 100 0 moves the pointer 10 px per frame and ends at start +
            // (100, 0). The whole drag takes 12 frames, counting the press and the release.
            Input.mousePosition = start + new Vector3(dx * i / 10f, dy * i / 10f, 0f);
            Player.Frame();
        }
        Input.mouseButtonUp = true;
        Player.Frame();
    }

    /// <summary>
    /// Two fingers: the second moves away from the first by the distance over ten frames, then both are held still ten frames.
    /// </summary>
    private static void Pinch(float distance)
    {
        for (int i = 1; i <= 20; i++)
        {
            float step = i <= 10 ? distance / 10f : 0f;
            // The first touch stays at the origin and the second starts 100 px to its right. For
            // pinch 50, frame 3 puts it at 115 with delta 5, and frames 11 to 20 hold it at 150
            // with delta 0. A negative distance moves it toward the first finger.
            Input.touches = new[] { new Touch(), new Touch { rawPosition = new Vector2(100f, 0f), position = new Vector2(100f + distance * Math.Min(i, 10) / 10f, 0f), deltaPosition = new Vector2(step, 0f) } };
            Player.Frame();
        }
    }

    private static void Hover(string path)
    {
        GameObject target = Resolve(path);
        if (target == null)
        {
            return;
        }
        // Only handlers on the object itself get OnPointerEnter, not those on its parents or
        // children.
        EventSystem.current.PointerOverUI = true;
        foreach (IPointerEnterHandler handler in target.GetComponents<IPointerEnterHandler>())
        {
            handler.OnPointerEnter(new PointerEventData(EventSystem.current));
        }
        Player.Frame();
    }

    /// <summary>
    /// Pointer down on the object, held for the time given, then up; a button under it is clicked then, as in Unity.
    /// </summary>
    private static void Press(string path, float seconds)
    {
        GameObject target = Resolve(path);
        if (target == null)
        {
            return;
        }
        EventSystem.current.PointerOverUI = true;
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData(EventSystem.current));
        }
        // The hold is Wait's frames, for example 0.5 s gives 25 frames.
        Wait(seconds);
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(new PointerEventData(EventSystem.current));
        }
        // Click resolves and checks again, so a button that was hidden or made non-interactable
        // during the hold is refused.
        Click(path);
    }

    private static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Transform root in Player.Roots)
        {
            ShowUi(root, root.name);
        }
        // Pillars, camera and plate angle exist only in the Main scene.
        if (SceneManager.GetActiveScene().name == "Main")
        {
            ShowPillars();
            Transform plates = GameObject.Find("Hanoi/Plates").transform;
            Console.WriteLine("camera: " + Camera.main.transform.position + ", plates turn " + Format(plates.localEulerAngles.y));
        }
        // Found by name, so this is the mountain under Hanoi/Plates in both scenes.
        GameObject mountain = GameObject.Find("Mountain");
        Texture texture = mountain.GetComponent<MeshRenderer>().material.mainTexture;
        int snow = 0;
        foreach (string group in new[] { "Rocks", "Trees" })
        {
            Transform parent = GameObject.Find(group).transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                for (int j = 0; j < parent.GetChild(i).childCount; j++)
                {
                    // Counts grandchildren of Rocks and Trees that are active themselves, such as
                    // Rocks/Rock_0/Snow; with the scenes as built it ranges from 0 to 4.
                    snow += parent.GetChild(i).GetChild(j).gameObject.activeSelf ? 1 : 0;
                }
            }
        }
        foreach (string line in SuperDebug.Lines)
        {
            Console.WriteLine("debug: " + line);
        }
        Console.WriteLine("mountain: turn " + Format(mountain.transform.localEulerAngles.y) + ", texture " + (texture != null ? texture.name : "none") + ", snow on " + snow);
    }

    private static void ShowUi(Transform transform, string path)
    {
        // An inactive object hides its whole subtree.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        Text text = transform.GetComponent<Text>();
        Image image = transform.GetComponent<Image>();
        Button button = transform.GetComponent<Button>();
        if (text != null)
        {
            Console.WriteLine("text " + path + ": " + text.text);
        }
        if (image != null)
        {
            Console.WriteLine("image " + path + ": " + (image.sprite != null ? image.sprite.name : "none") + ", fill " + Format(image.fillAmount));
        }
        // Only non-interactable buttons are printed; clickable ones add no line.
        if (button != null && !button.interactable)
        {
            Console.WriteLine("can't click " + path);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            // Paths grow in the same form that Resolve accepts.
            ShowUi(transform.GetChild(i), path + "/" + transform.GetChild(i).name);
        }
    }

    /// <summary>
    /// Each pillar's disks bottom to top with their material, the disk held up, and the unlock arrow.
    /// </summary>
    private static void ShowPillars()
    {
        LevelData level = PlayerData.Instance.CurrentLevelData;
        foreach (HanoiStack stack in new[] { level.StackA, level.StackB, level.StackC })
        {
            object[] disks = stack.ToArray();
            // Reversing ToArray's order makes the printed line read from the bottom disk to the
            // top.
            Array.Reverse(disks);
            // The first character of the zone name, for example 'A' for "AZone".
            Console.WriteLine("pillar " + stack.stackZone.name[0] + ": " + string.Join(", ", Array.ConvertAll(disks, disk => Describe((GameObject)disk))));
            Transform collect = stack.stackZone.Find("DiskCollect");
            for (int i = 0; i < collect.childCount; i++)
            {
                // A disk under DiskCollect that the stack does not contain is reported as held.
                if (!stack.Contains(collect.GetChild(i).gameObject))
                {
                    Console.WriteLine("held: " + Describe(collect.GetChild(i).gameObject));
                }
            }
        }
        GameObject arrow = GameObject.Find("UnlockArrow");
        if (arrow != null)
        {
            // The pillar letter comes from the arrow's parent zone, which is CZone as built.
            Console.WriteLine("unlock arrow over " + arrow.transform.parent.name[0]);
        }
    }

    private static string Describe(GameObject disk)
    {
        return disk.GetComponent<Disk>().Index + " " + disk.GetComponent<MeshRenderer>().material.name;
    }

    private static string Format(float value)
    {
        // At most two decimals with trailing zeros dropped: 45.678 gives "45.68", 90 gives "90"
        // and 0.5 gives "0.5".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
