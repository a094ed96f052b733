// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, UI items and the camera, with the members the scripts use.
using UnityEngine;

public class tk2dSprite : Component
{
    public string spriteName;
    public Color color = Color.white;
}

public class tk2dTextMesh : Component
{
    public string text;
    public Color color = Color.white;

    public void Commit()
    {
    }
}

public class tk2dUIItem : Component
{
}

public class tk2dCamera : Component
{
    public Vector2 NativeResolution;
    public Vector2 TargetResolution;
    public tk2dCameraResolutionOverride CurrentResolutionOverride = new tk2dCameraResolutionOverride();
    public bool forceResolutionInEditor;
    public Rect ScreenExtents;
    public Rect NativeScreenExtents;
}

public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode
    {
        None,
        FitWidth,
        FitHeight
    }

    public AutoScaleMode autoScaleMode;
}
