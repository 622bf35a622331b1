/*
 * Stand-in for the ads SDK: there is no ad network here. init creates the game's TapsellObject,
 * whose TapsellWrapper would receive the network's answers; every availability check answers not
 * connected and not available, and every video answers not connected, not available, award 0.
 * It compiles with src/, as the SDK's plug-in scripts do in the Unity project.
 */
using System;
using UnityEngine;

public class DeveloperInterface {
    public const int VideoPlay_TYPE_SKIPPABLE = 1;
    public const int VideoPlay_TYPE_NON_SKIPPABLE = 2;

    static readonly DeveloperInterface instance = new DeveloperInterface();
    TapsellObject tapsellObject;

    public static DeveloperInterface getInstance() {
        return instance;
    }

    public void init(string key) {
        if (tapsellObject == null || !tapsellObject.gameObject)
            tapsellObject = new TapsellObject();
    }

    public void checkCtaAvailability(int minimumAward, int type, Action<bool, bool> onResult) {
        onResult(false, false);
    }

    public void showNewVideo(int minimumAward, int type, Action<bool, bool, int> onResult) {
        onResult(false, false, 0);
    }
}

/// <summary>
/// Would receive the ad network's answers; none come here.
/// </summary>
public class TapsellWrapper : MonoBehaviour {
}
