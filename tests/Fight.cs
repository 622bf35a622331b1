/*
 * Test helper for the fighting scenes: a Game started from its intro with the enemy walked in, and
 * the player's and the engine's part of a punch typed as play commands.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Fight {
    public static Fighter Start(params (string, object)[] prefs) {
        List<(string, object)> all = new List<(string, object)> {
            ("GameMode", "LootiwarLastLevel"), ("SelectedLevel", 1), ("questKind", (float)QuestKind.Kill),
            ("questCount", 3f), ("HighScore", "0"),
        };
        all.AddRange(prefs);
        Scene.Load("Game", all.ToArray());
        Scene.Run("call Fighter.StartGame", "wait 2.6");
        return Scene.Get<Fighter>();
    }

    /// <summary>
    /// Pointer down and up on the attacking half, the hero's punch state, its hand on the enemy.
    /// </summary>
    public static void Punch(bool up) {
        Scene.Run(up ? "mouse 1000 600" : "mouse 1000 200", "press", "wait 0.05",
            up ? "state Hero PunchRight" : "state Hero PunchLeft",
            up ? "touch HeroRightHand EnemyHead" : "touch HeroLeftHand EnemyMid", "release", "state Hero Idle", "wait 0.05");
    }

    /// <summary>
    /// The direction the enemy guards, as its animator's direction shows it (0 up, 1 down).
    /// </summary>
    public static bool GuardsUp(Fighter fighter) {
        return fighter.enemy.animator.GetFloat("direction") < 0.5f;
    }

    /// <summary>
    /// The enemy's attack state and its hand on the hero, while the player holds the pointer at y.
    /// </summary>
    public static void EnemyHits(bool up, int pointerY = -1) {
        if (pointerY >= 0)
            Scene.Run("mouse 200 " + pointerY, "press", "wait 0.05");
        Scene.Run(up ? "state Enemy AttackUp" : "state Enemy AttackDown",
            up ? "touch EnemyRightHand HeroHead" : "touch EnemyLeftHand HeroMid", "state Enemy Guard");
        if (pointerY >= 0)
            Scene.Run("release", "wait 0.05");
    }

    public static void KillEnemy(Fighter fighter) {
        for (int i = 0; i < 40 && fighter.enemy.life > 0; i++)
            Punch(!GuardsUp(fighter));
    }
}
