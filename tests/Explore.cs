/*
 * Test helper for the GunGame scene: a detective level started from its intro, and walking by
 * holding the pointer on one half of the screen until the hero passes a point.
 */
using UnityEngine;

public static class Explore {
    public static Fighter Start(int level = 1) {
        Scene.Load("GunGame", ("GameMode", "DetectiveLastLevel"), ("DetectiveSelectedLevel", level), ("policiLevel", level - 1));
        Scene.Run("call Fighter.StartGame", "wait 1.1");
        return Scene.Get<Fighter>();
    }

    /// <summary>
    /// Holds the pointer on the right (or left) half until the hero passes x, or exploring ends,
    /// then lets go.
    /// </summary>
    public static void WalkTo(Fighter fighter, float x) {
        bool right = x > fighter.transform.position.x;
        Scene.Run(right ? "mouse 1000 300" : "mouse 200 300", "press");
        GameManager game = fighter.gameManager;
        for (int i = 0; i < 2000 && game.gameState == GameState.Explore
                && (right ? fighter.transform.position.x < x : fighter.transform.position.x > x); i++)
            Host.Step();
        Scene.Run("release", "wait 0.05");
    }
}
