// The host's part: builds the objects that the scenes and popup prefabs would hold, as Unity's loader does.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void MainCamera()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.aspect = 0.5f;
        camera.orthographicSize = 4.8f;
        Camera.main = Scene.SceneCamera = Scene.PopupCamera = camera;
    }

    /// <summary>
    /// A new object holding T, its serialized fields set to new parts, then sent Awake.
    /// </summary>
    public static T Build<T>(string name) where T : MonoBehaviour, new()
    {
        T behaviour = new GameObject(name).AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            object part = Part(field.FieldType, field.Name);
            if (part != null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                field.SetValue(behaviour, part);
        }
        behaviour.gameObject.SendMessage("Awake");
        return behaviour;
    }

    static object Part(Type type, string name)
    {
        if (type == typeof(Camera))
            return Camera.main;
        if (type == typeof(GameObject))
            return Sprite(name).gameObject;
        if (type == typeof(tk2dSprite))
            return Sprite(name);
        if (type == typeof(tk2dTextMesh))
            return new GameObject(name).AddComponent<tk2dTextMesh>();
        if (type != typeof(AttendanceItem[]))
            return null;

        AttendanceItem[] daily = new AttendanceItem[7];
        for (int i = 0; i < daily.Length; i++)
        {
            daily[i] = Build<AttendanceItem>("Day" + (i + 1));
            daily[i].day = i + 1;
            daily[i].count = i == 6 ? 3 : 1;
        }
        return daily;
    }

    /// <summary>
    /// Reads a private serialized field, as the inspector shows it.
    /// </summary>
    public static T Get<T>(object behaviour, string field)
    {
        return (T)behaviour.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(behaviour);
    }

    static tk2dSprite Sprite(string name) => new GameObject(name).AddComponent<tk2dSprite>();
}
