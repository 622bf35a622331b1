/*
 * The play commands: what a player's taps, keys and the engine's own events would do, typed one a
 * line. Run returns what a command shows besides the game's log (screen, prefs, a call's result).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player {
    /// <summary>
    /// A fresh player with the game's scenes, booted into scene 0.
    /// </summary>
    public static void Boot() {
        // Register adds scenes only while the host has none, so a second Boot reuses them; Load(0)
        // then builds Names[0], the Splash scene.
        Scenes.Register();
        Host.Reset();
        Host.Load(0);
    }

    static string Capitalized(string s) {
        // Only the first character is upper-cased, so the touch event word "exit" becomes "Exit"
        // and the rest of the word is kept as typed.
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    static float Number(string s) {
        // Invariant culture makes "0.5" parse as one half whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static List<string> Run(string line) {
        List<string> shown = new List<string>();
        // A null separator splits on whitespace, and the limit of 3 keeps the rest of the line in
        // words[2]: "call Shop.Buy coin 10" gives "call", "Shop.Buy" and "coin 10".
        string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and show nothing.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return shown;
        switch (words[0]) {
            case "call":
                // The remainder is split again into the call's arguments; a bare "call
                // Type.Method" passes none.
                object result = Call(words[1], words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]);
                if (result != null)
                    shown.Add("= " + result);
                break;
            case "wait":
                Host.Wait(Number(words[1]));
                break;
            case "mouse":
                // Rejoins the coordinates cut apart by the first split: "mouse 10 20" gives
                // words[1] "10" and words[2] "20", so xy is { "10", "20" }.
                string[] xy = words[1].Split(' ').Concat(words.Skip(2)).ToArray();
                Host.SetMouse(Number(xy[0]), Number(xy[1]));
                break;
            case "press":
                Host.Press();
                break;
            case "release":
                Host.Release();
                break;
            case "key":
                // The key name matches case-insensitively, so "escape" finds KeyCode.Escape; this
                // is the only command here that calls Host.Step itself.
                Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Host.Step();
                break;
            case "click":
                Host.Click(Host.Find(words[1]));
                break;
            case "touch":
                string[] touched = words[2].Split(' ');
                // "touch Hero Door exit" touches Hero with Door and the event kind "Exit"; without
                // a third word the kind is "Enter".
                Host.Touch(Host.Find(words[1]), Host.Find(touched[0]), touched.Length > 1 ? Capitalized(touched[1]) : "Enter");
                break;
            case "hit":
                Host.Hit(Host.Find(words[1]), Host.Find(words[2]));
                break;
            case "state":
                Host.PlayState(Host.Find(words[1]), words[2]);
                break;
            case "platform":
                Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), words[1], true);
                break;
            case "editor":
                // Any word but "on" turns the flag off, here and for pause.
                Application.isEditor = words[1] == "on";
                break;
            case "pause":
                Host.ApplicationPause(words[1] == "on");
                break;
            case "screen":
                shown.AddRange(Host.Screen());
                break;
            case "prefs":
                // Sorting by key lists the prefs in the same order whatever order they were
                // written in.
                shown.AddRange(PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value));
                break;
            default:
                // Program catches this and prints it after "! ", so a mistyped command leaves the
                // session running.
                throw new ArgumentException("unknown command " + words[0]);
        }
        return shown;
    }

    /// <summary>
    /// What a UI button or event trigger does: "Type.Method" calls the public method on the first
    /// active component of that type, "Object/Type.Method" on that object's component; a static
    /// method needs no component. Each argument is converted to its parameter's type; a method of
    /// one string parameter takes all the words as one.
    /// </summary>
    public static object Call(string target, string[] args) {
        string objectName = null;
        // An object name before the slash picks the component holder: "Enemy/EnemyAi.Shoot" gives
        // objectName "Enemy" and target "EnemyAi.Shoot".
        int slash = target.IndexOf('/');
        if (slash >= 0) {
            objectName = target.Substring(0, slash);
            target = target.Substring(slash + 1);
        }
        // The last dot separates the method, so a dotted full type name keeps its own dots:
        // "A.B.Run" looks up type "A.B" and method "Run".
        int dot = target.LastIndexOf('.');
        Type type = FindType(target.Substring(0, dot));
        string methodName = target.Substring(dot + 1);
        MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        // A method whose parameter count equals the word count wins; failing that, one taking a
        // single string accepts two or more words, so "Hud.Say hello there" with only Say(string)
        // passes "hello there".
        MethodInfo method = methods.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? methods.FirstOrDefault(m => m.Name == methodName && args.Length > 1 && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
        if (method == null)
            throw new ArgumentException("no public method " + target + " of " + args.Length + " arguments");
        if (method.GetParameters().Length != args.Length)
            args = new[] { string.Join(" ", args) };
        object instance = null;
        if (!method.IsStatic) {
            GameObject holder = objectName == null ? null : Host.Find(objectName);
            // When Host.Find gives null the first active component is used instead; when the
            // object is found but lacks the component, GetComponent gives null and the call fails
            // below.
            instance = holder != null ? holder.GetComponent(type) : FirstActive(type);
            if (instance == null)
                throw new ArgumentException("no active " + type.Name);
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = args.Select((arg, i) => Convert(arg, parameters[i].ParameterType)).ToArray();
        // DoNotWrapExceptions lets an exception from the called method reach Program with its own
        // message rather than wrapped in a TargetInvocationException.
        return method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    static object FirstActive(Type type) {
        // Only an enabled Behaviour counts, so an instance method of a type that is not a
        // Behaviour, such as a Collider, needs the "Object/Type" form.
        foreach (GameObject go in Host.ActiveObjects())
            if (go.GetComponent(type) is Behaviour b && b.enabled)
                return b;
        return null;
    }

    static Type FindType(string name) {
        // The game's assembly, the one holding Fighter, is searched before UnityEngine's, and
        // within each the first type whose short or full name matches is taken.
        foreach (Assembly a in new[] { typeof(Fighter).Assembly, typeof(GameObject).Assembly }) {
            Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
            if (t != null)
                return t;
        }
        throw new ArgumentException("no type " + name);
    }

    static object Convert(string arg, Type type) {
        if (type == typeof(string))
            return arg;
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        // Only the exact words "true", "on" and "1" are true; "True" or "yes" give false rather
        // than an error.
        if (type == typeof(bool))
            return arg == "true" || arg == "on" || arg == "1";
        // Everything else goes through ChangeType with invariant culture, so "2.5" becomes the
        // float 2.5 and a word that is not a number throws.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
