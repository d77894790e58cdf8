/*
 * Holds GUI helpers that map a fixed 800×480 design layout onto the real screen. The static
 * constructor runs once, on first use, and sets ScreenScale from the screen size at that moment;
 * it also builds a 1×1 black texture. The "Scaled" helpers multiply a design-space rectangle by
 * ScreenScale from the top-left corner. The "Centered" helpers treat x and y as offsets from the
 * screen centre and leave sizes unscaled. ScaleGui rewrites the scene's GUITexture and GUIText
 * objects in place.
 */
using UnityEngine;

public static class Global
{
    /// <summary>
    /// The larger of the width and height ratios wins. At 1280×720, 1280/800 = 1.6 and 720/480 =
    /// 1.5, so ScreenScale is 1.6, and the layout fills the width while running past the height.
    /// </summary>
    static Global()
    {
        // Desired width
        OriginalScreenWidth = 800;

        // Desired height
        OriginalScreenHeight = 480;

        // Calculate gui scaling factor to use
        if (Screen.width / OriginalScreenWidth >= Screen.height / OriginalScreenHeight)
            ScreenScale = Screen.width / OriginalScreenWidth;
        else
            ScreenScale = Screen.height / OriginalScreenHeight;

        // Create black texture
        Black = new Texture2D(1, 1);
        // The texture is 1x1, so its only pixel is (0,0).
        Black.SetPixel(0, 0, Color.black);
        // Apply uploads the pixel change; without it the texture keeps its initial contents.
        Black.Apply();
    }

    public static float OriginalScreenWidth { get; private set; }

    public static float OriginalScreenHeight { get; private set; }

    public static float ScreenScale { get; private set; }

    public static Texture2D Black { get; private set; }

    /// <summary>
    /// Alpha is clamped to 0..1, and GUI.color is reset afterwards so later GUI draws in the same
    /// pass are not tinted.
    /// </summary>
    public static void ShadowBackground(float alpha = 0.5f)
    {
        GUI.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(alpha));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);
        GUI.color = Color.white;
    }

    public static void DrawTextureScaled(Rect position, Texture image)
    {
        // At a ScreenScale of 1.6, the design rectangle (100, 50, 200, 40) is drawn at (160, 80,
        // 320, 64).
        GUI.DrawTexture(new Rect(position.x * ScreenScale, position.y * ScreenScale,
                                 position.width * ScreenScale, position.height * ScreenScale), image);
    }

    public static void DrawTextureCentered(Rect position, Texture image)
    {
        // The position is an offset from the screen centre. On an 800×480 screen, (-50, -20, 100,
        // 40) lands at (350, 220) at its stated size.
        GUI.DrawTexture(new Rect(Screen.width / 2f + position.x, Screen.height / 2f + position.y, position.width, position.height), image);
    }

    public static void LabelScaled(Rect position, string text, GUIStyle style)
    {
        GUI.Label(new Rect(position.x * ScreenScale, position.y * ScreenScale, position.width * ScreenScale,
                           position.height * ScreenScale), text, style);
    }

    public static void LabelCentered(Rect position, string text, GUIStyle style)
    {
        GUI.Label(new Rect(Screen.width / 2f + position.x, Screen.height / 2f + position.y, position.width, position.height), text, style);
    }

    public static bool ButtonScaled(Rect position, string text, GUIStyle style)
    {
        return GUI.Button(new Rect(position.x * ScreenScale, position.y * ScreenScale, position.width * ScreenScale,
                           position.height * ScreenScale), text, style);
    }

    public static bool ButtonCentered(Rect position, string text, GUIStyle style)
    {
        return GUI.Button(new Rect(Screen.width / 2f + position.x, Screen.height / 2f + position.y, position.width, position.height), text, style);
    }

    public static bool ButtonCentered(Vector2 position, GUIStyle style)
    {
        // The button takes its size from the style's normal background texture and is centred on
        // the screen plus the offset, so that background must be set.
        return GUI.Button(new Rect(Screen.width / 2f - style.normal.background.width / 2f + position.x,
                          Screen.height / 2f - style.normal.background.height / 2f + position.y, style.normal.background.width,
                          style.normal.background.height), string.Empty, style);
    }

    // Scale the gui to the calculated scaling factors
    public static void Scale()
    {
        // This changes GUI.matrix for the draws that follow in the current OnGUI pass, scaling
        // around the screen centre.
        GUIUtility.ScaleAroundPivot(new Vector2(ScreenScale, ScreenScale), new Vector2(Screen.width / 2f, Screen.height / 2f));
    }

    public static void ScaleGui()
    {
        // Insets and offsets are multiplied in place, so a second call in the same scene compounds
        // the scale. Only objects present at the time of the call are affected.
        foreach (GUITexture guiTexture in Object.FindObjectsOfType(typeof(GUITexture)))
            guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x * ScreenScale, guiTexture.pixelInset.y * ScreenScale,
                                             guiTexture.pixelInset.width * ScreenScale, guiTexture.pixelInset.height * ScreenScale);
        foreach (GUIText guiText in Object.FindObjectsOfType(typeof(GUIText)))
            guiText.pixelOffset = new Vector2(guiText.pixelOffset.x * ScreenScale, guiText.pixelOffset.y * ScreenScale);
    }
}
