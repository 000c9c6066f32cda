// The host's part of Unity: registers and loads the scene, runs frames of 1/50 s and turns typed
// commands into the input a player, a button or an event trigger would give.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed lines. Start registers GameScene.Build, sets the network state, asks
/// for the scene and runs one frame, at whose end the scene loads. Run reads one command and turns
/// it into frames of FrameLength: wait runs many frames, and click calls a script method at once,
/// while down, up and key set Input and then run exactly one frame, after which Input.EndFrame
/// clears the key and remembers the press. A press records where the pointer and the collection's
/// content were, and each later pointer frame drags the content from there. Input that cannot be
/// parsed prints cannot read before anything changes.
/// </summary>
public static class Host
{
    /// <summary>
    /// One frame in seconds; wait 1 runs Round(1 / 0.02) = 50 frames, and a zero or negative time
    /// runs none.
    /// </summary>
    const float FrameLength = 0.02f;

    /// <summary>
    /// Set on a press and read by every pointer frame until the next press: where the pointer went
    /// down, and where content stood at that moment.
    /// </summary>
    static float downX, contentX;

    public static void Start()
    {
        SceneManager.RegisterScene(GameScene.Name, GameScene.Build);
        // The game starts online over a local network until a net command changes it.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The first scene loads at the end of an empty first frame.
        SceneManager.LoadScene(GameScene.Name);
        PlayerLoop.Frame(0);
    }

    public static void Run(string line)
    {
        // Runs of spaces count as one, so extra spaces between words do no harm.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // A missing argument makes words[1] throw IndexOutOfRangeException, which ends
                    // as cannot read.
                    for (int i = (int)Math.Round(Number(words[1]) / FrameLength); i > 0; i--)
                        PlayerLoop.Frame(FrameLength);
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "down":
                case "up":
                    Pointer(words[0] == "down", Number(words[1]), Number(words[2]));
                    break;
                case "key":
                    // Case is ignored, so key a gives KeyCode.A; the key holds for this one frame
                    // only, because EndFrame resets it.
                    Input.key = Enum.Parse<KeyCode>(words[1], true);
                    PlayerLoop.Frame(FrameLength);
                    break;
                case "net":
                    // Any other word throws before the value is changed.
                    Application.internetReachability = words[1] switch
                    {
                        "none" => NetworkReachability.NotReachable,
                        "carrier" => NetworkReachability.ReachableViaCarrierDataNetwork,
                        "lan" => NetworkReachability.ReachableViaLocalAreaNetwork,
                        _ => throw new FormatException()
                    };
                    break;
                case "show":
                    GameObject shown = GameScene.Find(words[1]);
                    if (shown == null)
                        Console.WriteLine("unknown name: " + words[1]);
                    else
                        Show(shown.transform, "");
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    /// <summary>
    /// Invariant culture makes a point the decimal mark on every machine; a bad number throws
    /// FormatException.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>What a button or event trigger does: calls the method on the active object holding the type.</summary>
    static void Click(string target, string argument)
    {
        // target must be a type name and a method name joined by one dot. GetType wants the full
        // name, so a type in a namespace needs it written out, and any other count of parts gives
        // unknown method.
        string[] names = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(names[0]);
        MethodInfo method = names.Length == 2 ? type?.GetMethod(names[1], BindingFlags.Public | BindingFlags.Instance) : null;
        if (method == null)
        {
            Console.WriteLine("unknown method: " + target);
            return;
        }
        // The type is known only at run time, so the generic FindObjectOfType is built by
        // reflection; it gives the first active object that holds the type.
        object holder = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        if (holder == null)
        {
            Console.WriteLine("no active " + names[0]);
            return;
        }
        // Every parameter is filled from the same one word, so a method with two parameters gets
        // it twice; a method without parameters ignores it.
        object[] arguments = method.GetParameters().Select(p => Argument(p.ParameterType, argument)).ToArray();
        // A GameObject or Transform parameter whose name is unknown comes back null, while int and
        // string parameters throw instead when they cannot be read.
        if (arguments.Contains(null))
        {
            Console.WriteLine("unknown name: " + argument);
            return;
        }
        try
        {
            method.Invoke(holder, arguments);
        }
        catch (TargetInvocationException e)
        {
            // An exception inside the called method is printed, the command ends, and the game
            // goes on.
            Console.WriteLine(e.InnerException);
        }
    }

    static object Argument(Type type, string word)
    {
        // With no word this is int.Parse(null), whose ArgumentNullException Run reports as cannot
        // read.
        if (type == typeof(int))
            return int.Parse(word);
        if (type == typeof(string))
            return word ?? throw new FormatException();
        GameObject named = GameScene.Find(word ?? "");
        // A parameter of any other type is taken as a GameObject, or as its Transform, found by
        // name.
        return type == typeof(Transform) ? named?.transform : named;
    }

    /// <summary>
    /// One frame with the pointer pressed at, or moved to and released at, the point. While it is
    /// held, the collection's content follows the pointer's x, as its scroll view would.
    /// </summary>
    static void Pointer(bool pressed, float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Transform content = GameScene.content;
        // Only the change from released to pressed starts a drag; a second down while the pointer
        // is held keeps the first start.
        if (pressed && !Input.pressed)
        {
            downX = x;
            contentX = content.localPosition.x;
        }
        // Drags only while the collection is shown; otherwise the pointer still moves and presses.
        // For example, with content at -400, a down at 900 and then an up at 100 give -400 + 100 -
        // 900 = -1200, which puts Window1 at x 0.
        if (content.gameObject.activeInHierarchy)
            content.localPosition = new Vector3(contentX + x - downX, content.localPosition.y, 0);
        // Set after the drag and before the frame, so GetMouseButtonDown or GetMouseButtonUp is
        // true in exactly this frame; EndFrame then copies it into the previous-frame state.
        Input.pressed = pressed;
        PlayerLoop.Frame(FrameLength);
    }

    /// <summary>
    /// Prints the object and then each child in order, two spaces deeper. Positions are world
    /// positions rounded to two places, and z is the rotation about the z axis.
    /// </summary>
    static void Show(Transform transform, string indent)
    {
        GameObject shown = transform.gameObject;
        string line = string.Format(CultureInfo.InvariantCulture, "{0}{1} {2} at ({3:0.##}, {4:0.##}) z {5:0}", indent, shown.name,
            shown.activeSelf ? "active" : "inactive", transform.position.x, transform.position.y, transform.eulerAngles.z);
        Image image = shown.GetComponent<Image>();
        if (image != null)
            line += string.Format(CultureInfo.InvariantCulture, " image {0}{1} {2} fill {3:0.##}", image.enabled ? "" : "hidden ",
                image.sprite?.name ?? "none", Colour(image.color), image.fillAmount);
        Animator animator = shown.GetComponent<Animator>();
        if (animator != null)
            line += " animator " + (animator.state ?? "none");
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// White and black are named, compared within the Color tolerance; any other colour prints as
    /// rgba with two places.
    /// </summary>
    static string Colour(Color color) => color == Color.white ? "white" : color == Color.black ? "black"
        : string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", color.r, color.g, color.b, color.a);
}
