/*
 * Builds each game scene in code and drives the game from typed text commands. Boot pairs five
 * scene indexes with builder methods and loads the first. Execute splits a line into words and
 * sends it to one of several actions: stepping frames, calling a public method on a component
 * found by type name, feeding drag or tap events straight to an object's handlers, or printing the
 * open screens. Objects and types are found by name, and an optional "#k" suffix picks the k-th
 * match through SplitIndex and Pick. Any exception a command throws is written to the output, so
 * one bad line does not end the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part for the game's scripts: the build list of scenes with the objects each scene
/// holds, and the typed commands that stand for taps, drags and buttons.
/// </summary>
public static class GamePlayer
{
    /// <summary>
    /// Frames from the start to the lobby: logo animation, its delay, Start and Lobby.
    /// </summary>
    public const int BootFrames = 120;

    public static void Boot()
    {
        // Loading and Lobby share BuildCamera, so each of them gets only a tagged camera.
        SceneManager.RegisterScene(0, "Logo", BuildLogo);
        SceneManager.RegisterScene(1, "Start", BuildStart);
        SceneManager.RegisterScene(2, "Loading", BuildCamera);
        SceneManager.RegisterScene(3, "Lobby", BuildCamera);
        SceneManager.RegisterScene(4, "Battle", BuildBattle);
        // Index 0 is the Logo scene, so every run starts there.
        SceneManager.LoadScene(0);
    }

    static void BuildLogo()
    {
        LogoScene logo = new GameObject("LogoScene").AddComponent<LogoScene>();
        GameObject anim = new GameObject("LogoAnim");
        // The animation is wired to the LogoScene component made on the line above, so that
        // component has to exist first.
        anim.AddComponent<logoAnim>().logoScene = logo;
        anim.AddComponent<Animator>().states = "Logo 1 OnAnimComplete:@1";
    }

    static void BuildStart()
    {
        GameObject game = new GameObject("GameBase");
        game.AddComponent<GameBase>().noise = new Texture2D(64, 64);
        game.AddComponent<GameStart>();
    }

    static void BuildCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        // Camera.main finds a camera by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    /// <summary>
    /// The 12 x 6 battle map: player slots in columns 0..4, enemy slots in columns 7..11.
    /// </summary>
    static void BuildBattle()
    {
        BuildCamera();
        Transform unitNode = new GameObject("UnitNode").transform;
        BattleMono battle = new GameObject("BattleMono").AddComponent<BattleMono>();
        battle.UnitParent = unitNode;
        // The player grid comes first in the array, and the enemy grid second. Both are parented
        // under BattleMono's own transform.
        battle.GroupNodes = new GroupNodes[] { BuildSlots(battle.transform, "PlayerGrid", 0), BuildSlots(battle.transform, "EnemyGrid", 7) };
        new GameObject("BattleGroundInfo").AddComponent<BattleGroundInfo>();
    }

    static GroupNodes BuildSlots(Transform parent, string name, int firstColumn)
    {
        GroupNodes group = new GroupNodes();
        group.Nodes = new Transform[30];
        for (int i = 0; i < group.Nodes.Length; i++)
        {
            GameObject slot = new GameObject(name + "_" + i);
            slot.AddComponent<ModelGridHandler>();
            slot.transform.SetParent(parent);
            // Slot i sits at column firstColumn + i % 5 and row i / 5, so 30 slots make 5 columns
            // by 6 rows. For example, enemy slot 13 lands at x = 7 + 3 = 10, z = 2.
            slot.transform.localPosition = new Vector3(firstColumn + i % 5, 0, i / 5);
            group.Nodes[i] = slot.transform;
        }
        return group;
    }

    /// <summary>
    /// Runs one command line; false once the game should stop.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Repeated spaces are harmless, but no argument can hold a space.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "frames":
                    // A missing or non-numeric count throws, and the catch below reports it.
                    // Stepping also stops early once the engine asks to quit.
                    int count = int.Parse(words[1], CultureInfo.InvariantCulture);
                    for (int i = 0; i < count && !Engine.QuitRequested; i++)
                    {
                        Engine.Step();
                    }
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray(), output);
                    break;
                case "drag":
                    Drag(FindObject(words[1]), words[2]);
                    break;
                case "click":
                    Click(FindObject(words[1]));
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // A method called through reflection has its exception wrapped in
            // TargetInvocationException, so the inner exception is printed instead to show the
            // real error.
            output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
        }
        // This is read even after an error, so a failed command still lets the caller go on.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// `Type[#k].Method args`: what a button bound to that method does, on the k-th active
    /// component of that type.
    /// </summary>
    static void Call(string target, string[] args, TextWriter output)
    {
        // The method name is whatever follows the last dot. A target with no dot gives -1 here,
        // and the Substring below then throws.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        // For example, "UIBase#1.Close" takes the second active UIBase-derived component found.
        Component component = Pick(Object.FindObjectsOfType(FindType(SplitIndex(typeName, out int index))).Cast<Component>(), index, typeName);
        // The first public instance method with this name and argument count wins. If none
        // matches, First throws.
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(component, values);
        if (method.ReturnType != typeof(void))
        {
            output.WriteLine(result);
        }
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum)
        {
            // Enum.Parse takes a member name or a numeric string, and it is case-sensitive.
            return Enum.Parse(type, text);
        }
        // With the invariant culture, "0.5" reads as one half under any system locale.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static Type FindType(string name)
    {
        // False sorts before true, so Assembly-CSharp is searched first and a game type wins over
        // a same-named library type. First stops scanning at the first match, and it throws if no
        // assembly has a Component with that name.
        return AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name != "Assembly-CSharp")
            .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)))
            .First(t => t != null);
    }

    /// <summary>
    /// `Name[#k]`: the k-th active object with that name (or hierarchy path ending).
    /// </summary>
    static GameObject FindObject(string text)
    {
        string name = SplitIndex(text, out int index);
        // The leading "/" means only a whole last segment matches. For example, "Panel/Ok" matches
        // "/Canvas/Panel/Ok" but not "/Canvas/Panel/NotOk".
        IEnumerable<Transform> found = Object.FindObjectsOfType<Transform>().Where(t => PathOf(t).EndsWith("/" + name) || t.name == name);
        return Pick(found, index, text).gameObject;
    }

    static string SplitIndex(string text, out int index)
    {
        int hash = text.IndexOf('#');
        // "Foo#2" gives "Foo" with index 2, and "Foo" gives index 0. Text after '#' that is not a
        // number throws FormatException.
        index = hash < 0 ? 0 : int.Parse(text.Substring(hash + 1), CultureInfo.InvariantCulture);
        return hash < 0 ? text : text.Substring(0, hash);
    }

    static T Pick<T>(IEnumerable<T> found, int index, string text)
    {
        // The index counts from zero. Too few matches leaves null, which becomes an
        // ArgumentException naming the text.
        T item = found.Skip(index).FirstOrDefault();
        if (item == null)
        {
            throw new ArgumentException("no active " + text);
        }
        return item;
    }

    static string PathOf(Transform t)
    {
        // Recurses up to the root, giving for example "/Canvas/Panel/Ok".
        return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
    }

    static PointerEventData Pointer(GameObject target)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);
        // Only the raycast target is set. Handlers that read the pointer position or button see
        // default values.
        data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
        return data;
    }

    /// <summary>
    /// The drop target is looked up once the drag has begun, since beginning a drag may show it.
    /// </summary>
    static void Drag(GameObject from, string to)
    {
        PointerEventData data = Pointer(from);
        // If the drop target cannot be found, FindObject throws after OnBeginDrag has run, and the
        // drag and end events are then not sent.
        Send<IBeginDragHandler>(from, handler => handler.OnBeginDrag(data));
        data.pointerCurrentRaycast = new RaycastResult { gameObject = FindObject(to) };
        Send<IDragHandler>(from, handler => handler.OnDrag(data));
        Send<IEndDragHandler>(from, handler => handler.OnEndDrag(data));
    }

    static void Click(GameObject target)
    {
        PointerEventData data = Pointer(target);
        // Down, up, then click, the order a real tap produces.
        Send<IPointerDownHandler>(target, handler => handler.OnPointerDown(data));
        Send<IPointerUpHandler>(target, handler => handler.OnPointerUp(data));
        Send<IPointerClickHandler>(target, handler => handler.OnPointerClick(data));
    }

    static void Send<T>(GameObject target, Action<T> call)
    {
        // Only components on this object itself get the call, not those on its parents or
        // children.
        foreach (T handler in target.GetComponents<T>())
        {
            call(handler);
        }
    }

    /// <summary>
    /// The open screens and tips, each with its active texts.
    /// </summary>
    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (MonoBehaviour ui in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is UIBase || b is TipMessageUI))
        {
            output.WriteLine(ui.GetType().Name);
            // Inactive Text children are skipped, as are those with empty text.
            foreach (Text text in ui.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    output.WriteLine("  " + text.name + ": " + text.text);
                }
            }
        }
    }
}
