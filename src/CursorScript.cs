/*
 * Switches the hardware cursor between two textures, using the pressed one while the left button
 * is held. The object survives scene loads, so the behaviour persists across the game.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour {
    public Texture2D cursorTexture;
    public Texture2D cursorTextureB;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;

    private void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    private void OnMouseDown() {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    private void OnMouseUp() {
        Cursor.SetCursor(cursorTextureB, Vector2.zero, cursorMode);
    }

    /// <summary>
    /// Polling every frame keeps the cursor right even when the press happens off this object's
    /// collider, which the mouse callbacks would not see.
    /// </summary>
    private void Update() {
        if (Input.GetMouseButton(0))
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        else
            Cursor.SetCursor(cursorTextureB, Vector2.zero, cursorMode);
    }
}
