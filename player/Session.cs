/*
 * The player's command processor, used by Program and by the tests alike. It sets the engine
 * host up (persistent-data folder, log, scene and prefab builders), boots scene Loading and runs
 * one typed command a line, as a phone's screen and keys would give them:
 *   key K | hold K | release K      a key (Space, A, X, C, B, Escape...)
 *   tap NAME                        an EasyTouch tap on a scene object (path or name)
 *   swipe DX                        an EasyTouch swipe across the screen, DX pixels sideways
 *   click PATH                      a click on a UI object (a step NAME[N]: the N-th child of that name)
 *   call CONTEXT.METHOD [ARG]       a button bound to a context method (Main.rightBtn, Dress.DressItems[1].TapDressItem;
 *                                   CONTEXT may be a scene object's path: the context its holder shows)
 *   wait SECONDS                    run the loop
 *   show CONTEXT | show PATH        a context's properties, or a scene object's position (a body's, a camera's), texts and bars
 *   pause | resume                  the app goes to the background (focus lost, paused) or comes back
 *   quit                            close the game (it saves on quit)
 * It prints the game's log and each page change ("page: MainUI").
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using HedgehogTeam.EasyTouch;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
    private const float FrameTime = 1f / 30f;
    private const string Usage = "usage: key K | hold K | release K | tap NAME | swipe DX | click PATH | call CONTEXT.METHOD [ARG] | wait SECONDS | show CONTEXT|PATH | pause | resume | quit";

    private readonly TextWriter output;
    private bool pageShown;

    public Session(string persistentDataPath, TextWriter output)
    {
        this.output = output;
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null && EngineHost.DataPath == null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
            {
                EngineHost.DataPath = Path.Combine(d.FullName, "Assets");
            }
        }
        EngineHost.PersistentDataPath = Path.GetFullPath(persistentDataPath);
        EngineHost.Log = output.WriteLine;
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.PrefabBuilder = RunPrefabs.Build;
        UiScene.PageChanged = page =>
        {
            pageShown = true;
            output.WriteLine("page: " + page);
        };
    }

    /* Boots scene Loading and runs the loop until the UI scene shows its first page (at most
       maxSeconds of game time). */
    public void Boot(float maxSeconds = 60f)
    {
        EngineHost.Boot("Loading");
        for (float t = 0f; t < maxSeconds && !pageShown; t += FrameTime)
        {
            EngineHost.Frame(FrameTime);
        }
        Settle();
    }

    /* Runs one command, then lets the loop settle a few frames; false after quit. */
    public bool Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return true;
        }
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        KeyCode key;
        float seconds;
        float dx;
        switch (parts[0])
        {
            case "key":
            case "hold":
            case "release":
                if (!Enum.TryParse(arg, true, out key))
                {
                    output.WriteLine(Usage);
                    return true;
                }
                if (parts[0] != "release")
                {
                    EngineHost.KeyDown(key);
                }
                if (parts[0] == "key")
                {
                    EngineHost.Frame(FrameTime);
                }
                if (parts[0] != "hold")
                {
                    EngineHost.KeyUp(key);
                }
                break;
            case "tap":
            case "click":
                GameObject target = FindAny(arg);
                if (target == null || !target.activeInHierarchy)
                {
                    output.WriteLine("no active object " + arg);
                }
                else if (parts[0] == "tap")
                {
                    EasyTouch.RaiseSimpleTap(target);
                }
                else
                {
                    EngineHost.Click(target);
                }
                break;
            case "swipe":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
                {
                    output.WriteLine(Usage);
                    return true;
                }
                EasyTouch.RaiseSwipe(new Vector2(dx, 0f));
                break;
            case "call":
            case "show":
                try
                {
                    if (parts[0] == "call")
                    {
                        Call(arg);
                    }
                    else
                    {
                        Show(arg);
                    }
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException || e is TargetInvocationException)
                {
                    output.WriteLine("bad argument: " + (e.InnerException ?? e).Message);
                }
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine(Usage);
                    return true;
                }
                EngineHost.Run(seconds);
                break;
            case "pause":
                EngineHost.Focus(false);
                EngineHost.Pause(true);
                break;
            case "resume":
                EngineHost.Pause(false);
                EngineHost.Focus(true);
                break;
            case "quit":
                EngineHost.Quit();
                return false;
            default:
                output.WriteLine(Usage);
                return true;
        }
        Settle();
        return true;
    }

    private static void Settle()
    {
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Frame(FrameTime);
        }
    }

    /* call CONTEXT.METHOD [ARG]: the public method of that name on the context (or item). */
    private void Call(string arg)
    {
        string[] parts = arg.Split(new[] { ' ' }, 2);
        int dot = parts[0].LastIndexOf('.');
        object target = dot > 0 ? Resolve(parts[0].Substring(0, dot)) ?? Held(parts[0].Substring(0, dot)) : null;
        if (target == null)
        {
            output.WriteLine("no context " + (dot > 0 ? parts[0].Substring(0, dot) : parts[0]));
            return;
        }
        string name = parts[0].Substring(dot + 1);
        string value = parts.Length > 1 ? parts[1].Trim() : null;
        foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            ParameterInfo[] ps = method.GetParameters();
            int needed = Array.FindAll(ps, p => !p.IsOptional).Length;
            if (method.Name != name || needed > (value == null ? 0 : 1) || (value != null && ps.Length == 0))
            {
                continue;
            }
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = i == 0 && value != null ? Convert(value, ps[0].ParameterType) : ps[i].DefaultValue;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return;
        }
        output.WriteLine("no method " + name + (value == null ? "()" : "(ARG)") + " on " + target.GetType().Name);
    }

    /* The context that the holder on the scene object at PATH shows (a window's, a page's). */
    private static object Held(string path)
    {
        GameObject go = FindAny(path);
        ContextHolder holder = go != null ? go.GetComponent<ContextHolder>() : null;
        return holder != null ? holder.Context : null;
    }

    private static object Convert(string value, Type type)
    {
        int number;
        if (type == typeof(object))
        {
            return int.TryParse(value, out number) ? (object)number : value;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value, true);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /* A ContextMgr field, then members and [index] steps: "Dress.DressItems[1]". */
    private static object Resolve(string path)
    {
        FieldInfo root = typeof(ContextMgr).GetField(path.Split('.', '[')[0]);
        if (root == null)
        {
            return null;
        }
        object current = MonoSingletonBase<ContextMgr>.Instance;
        foreach (string step in path.Split('.'))
        {
            string[] pieces = step.Split('[');
            current = Member(current, pieces[0]);
            for (int i = 1; i < pieces.Length && current != null; i++)
            {
                int index = int.Parse(pieces[i].TrimEnd(']'));
                PropertyInfo item = current.GetType().GetProperty("Item", new[] { typeof(int) });
                current = item != null ? item.GetValue(current, new object[] { index }) : ((IList)current)[index];
            }
            if (current == null)
            {
                return null;
            }
        }
        return current;
    }

    private static object Member(object target, string name)
    {
        PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.GetIndexParameters().Length == 0)
        {
            return property.GetValue(target);
        }
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        return field != null ? field.GetValue(target) : null;
    }

    /* show CONTEXT: "Name = value" per public property; show PATH: the object's state, then the
       context its holder shows (a window's or page's) or else its position if it is a body (it
       holds a collider) or a camera, the texts under it and the fill of the bars under it that are
       not full. */
    private void Show(string arg)
    {
        object context = Resolve(arg);
        GameObject go = context == null ? FindAny(arg) : null;
        if (go != null)
        {
            output.WriteLine(arg + ": " + (go.activeInHierarchy ? "active" : "inactive"));
            foreach (ContextHolder holder in go.GetComponents<ContextHolder>())
            {
                context = holder.Context;
            }
        }
        if (context is string || context is IEnumerable || (context != null && context.GetType().IsValueType))
        {
            output.WriteLine(arg + " = " + Format(context));
            return;
        }
        if (context != null)
        {
            foreach (PropertyInfo property in context.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0)
                {
                    output.WriteLine(property.Name + " = " + Format(property.GetValue(context)));
                }
            }
            return;
        }
        if (go == null)
        {
            output.WriteLine("no context or object " + arg);
            return;
        }
        if (go.GetComponents<Collider>().Length > 0 || go.GetComponents<Camera>().Length > 0)
        {
            output.WriteLine("  position = " + go.transform.position);
        }
        foreach (Text text in go.GetComponentsInChildren<Text>(true))
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                output.WriteLine("  " + PathOf(text.transform, go.transform) + " = " + text.text);
            }
        }
        foreach (Image image in go.GetComponentsInChildren<Image>(true))
        {
            if (image.fillAmount < 1f)
            {
                output.WriteLine("  " + PathOf(image.transform, go.transform) + " fill = " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
    }

    /* An object by path, inactive ones included: the first part found active, the rest walked
       down the children (Transform.Find would make missing ones); a part after the first that ends
       in [N] is the N-th (from 0) of the children of that name, else the first. */
    private static GameObject FindAny(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            string name = parts[i];
            int open = name.LastIndexOf('[');
            int index = 0;
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index))
            {
                name = name.Substring(0, open);
            }
            Transform parent = go.transform;
            go = null;
            for (int c = 0; c < parent.childCount; c++)
            {
                if (parent.GetChild(c).name == name && index-- == 0)
                {
                    go = parent.GetChild(c).gameObject;
                    break;
                }
            }
        }
        return go;
    }

    private static string PathOf(Transform t, Transform top)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null && t != top && p != top; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return t == top ? "." : path;
    }

    private static string Format(object value)
    {
        if (value == null || value is string || value.GetType().IsValueType || value is UnityEngine.Object)
        {
            return value is UnityEngine.Object o ? o.name : value == null ? "null" : value.ToString();
        }
        IEnumerable items = value as IEnumerable;
        if (items == null)
        {
            return Key(value);
        }
        StringBuilder keys = new StringBuilder();
        int count = 0;
        foreach (object item in items)
        {
            keys.Append(count++ == 0 ? "" : ", ").Append(item == null || item.GetType().IsPrimitive || item is string ? item ?? "null" : Key(item));
        }
        return count + " [" + keys + "]";
    }

    /* An item's key values: its Id and Name where it has them, else its type. */
    private static string Key(object item)
    {
        string key = null;
        foreach (string name in new[] { "Id", "id", "Name", "name", "title" })
        {
            object v = Member(item, name);
            if (v != null && !(v is UnityEngine.Object))
            {
                key = key == null ? v.ToString() : key + ":" + v;
            }
        }
        return key ?? item.GetType().Name;
    }
}
