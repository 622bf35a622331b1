/*
 * Test helper: a fresh player booted into the Splash scene, or a scene loaded through play's
 * builders, driven by play commands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene {
    public static void Boot() {
        Player.Boot();
    }

    /// <summary>
    /// A fresh player with the given prefs, then the named scene loaded and started.
    /// </summary>
    public static void Load(string name, params (string key, object value)[] prefs) {
        Scenes.Register();
        Host.Reset();
        SetPrefs(prefs);
        Host.Load(Host.SceneIndex(name));
        Host.Step();
    }

    public static void SetPrefs(params (string key, object value)[] prefs) {
        foreach (var (key, value) in prefs) {
            if (value is int)
                PlayerPrefs.SetInt(key, (int)value);
            else if (value is float)
                PlayerPrefs.SetFloat(key, (float)value);
            else
                PlayerPrefs.SetString(key, (string)value);
        }
    }

    public static List<string> Run(params string[] commands) {
        return commands.SelectMany(Player.Run).ToList();
    }

    public static T Get<T>(string name = null) where T : Component {
        GameObject go = name == null ? null : Host.Find(name);
        return go != null ? go.GetComponent<T>() : Host.ActiveObjects().Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    public static bool Logged(string text) {
        return Host.Logs.Any(l => l.Contains(text));
    }
}
