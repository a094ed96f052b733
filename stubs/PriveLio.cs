// Stand-in for the maker's framework (PriveLio): popups, wallet, sound, data container, platform and tween helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Holoville.HOTween;
using PriveLio.Unice;
using UnityEngine;

namespace PriveLio.Rest { }
namespace PriveLio.Unice.Event { }
namespace PriveLio.Localization { }
namespace PriveLio.Store { }
namespace PriveLio.Services.GooglePlay { }
namespace PriveLio.Achievement { }

namespace PriveLio.Unice
{
    public interface IHandlerBase
    {
        void DoDataExchange();
    }

    public interface IPopupWnd
    {
        void OnEnterPopup(object param);
        void OnLeavePopup();
    }
}

namespace PriveLio.Diagnostics
{
    public static class Debugger
    {
        public static void Assert(bool condition, string message)
        {
            if (!condition)
                Debug.LogError("Assert failed: " + message);
        }
    }
}

public static class Scene
{
    static readonly List<KeyValuePair<GameObject, Action<object>>> popups = new List<KeyValuePair<GameObject, Action<object>>>();
    public static bool allowOverLap;
    public static float SceneChangeTime;
    public static bool EnableAndroidEscapeEvent;
    public static Camera SceneCamera;
    public static Camera PopupCamera;
    public static string current;
    public static bool blocked;

    public static void ChangeTo(string name)
    {
        current = name;
        Debug.Log("Scene: changes to " + name);
    }

    public static void OpenPopup(GameObject popup, object param, Action<object> closed)
    {
        popups.Add(new KeyValuePair<GameObject, Action<object>>(popup, closed));
        popup.SetActive(true);
        Debug.Log("Scene: opens " + popup.name);
        popup.GetComponent<IPopupWnd>().OnEnterPopup(param);
    }

    public static void ClosePopup(object result)
    {
        KeyValuePair<GameObject, Action<object>> top = popups[popups.Count - 1];
        top.Key.GetComponent<IPopupWnd>().OnLeavePopup();
        top.Key.SetActive(false);
        popups.Remove(top);
        Debug.Log("Scene: closes " + top.Key.name + " with " + (result ?? "null"));
        top.Value?.Invoke(result);
    }

    public static bool IsPopupOpen() => popups.Count > 0;

    public static string CurrentPopupName() => popups[popups.Count - 1].Key.name;

    public static void SendMessage<T>(string method, object arg = null)
    {
        GameObject popup = popups.FindLast(entry => entry.Key.GetComponent<T>() != null).Key;
        popup?.SendMessage(method, arg);
    }

    public static void BlockWithMsg(string message, Camera camera)
    {
        blocked = true;
        Debug.Log("Scene: blocked, " + message);
    }

    public static void UnBlock(Camera camera)
    {
        blocked = false;
        Debug.Log("Scene: unblocked");
    }
}

public class DataContainer<T> where T : class
{
    static T data;

    public static T Data
    {
        get { return data ?? (data = Load()); }
        set { data = value; }
    }

    static T Load()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", typeof(T).Name + ".json");
        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace PriveLio
{
    public class InventoryItem
    {
        public string id;
    }

    public static class Wallet
    {
        public static Action<InventoryItem, int> itemChangedCallback;

        public static int GetItemCount(string id) => PlayerPrefs.GetInt("Wallet." + id, 0);

        public static void Gain(string id, int count)
        {
            int total = GetItemCount(id) + count;
            PlayerPrefs.SetInt("Wallet." + id, total);
            Debug.Log("Wallet: " + id + " +" + count + " = " + total);
            itemChangedCallback?.Invoke(new InventoryItem { id = id }, total);
        }

        public static void Save() => PlayerPrefs.Save();
    }

    public static class BMSoundHelper
    {
        public static float VolumeBGM;
        public static bool EnableBGM = true;

        public static void Play(string name, bool loop, float volume) => Debug.Log("Sound: " + name);
        public static void PlayBGM(string name, int index, bool loop) => Debug.Log("Sound: BGM " + name);
        public static void StopBGM() => Debug.Log("Sound: BGM stops");
    }

    public static class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ?? (instance = new T());
    }

    public static class NativeInterface
    {
        public static string GetBundleVersion() => "1.1.0";
    }

    public static class BMPlatform
    {
        public const string appID = "puzzle2d";
    }

    public static class Platform
    {
        public static void Init()
        {
            if (PlayerPrefs.HasKey("InstallVersion"))
                return;
            PlayerPrefs.SetString("InstallVersion", NativeInterface.GetBundleVersion());
            PlayerPrefs.SetString("InstallTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerPrefs.Save();
        }
    }

    public static class Profile
    {
        public static string InstallVersion => PlayerPrefs.GetString("InstallVersion");
    }

    public static class BMTool
    {
        public static float ConvertMillimeterToWorldLength(Camera camera, float millimeter)
        {
            float pixels = millimeter / 25.4f * Screen.dpi;
            return pixels * camera.orthographicSize * 2 / Screen.height;
        }
    }

    public static class GameObjectExtension
    {
        public static void FadeIn(this GameObject obj, float time, float alpha = 1f)
        {
            obj.SetActive(true);
            obj.renderer.enabled = true;
            Fade(obj, time, alpha, new TweenParms(), 0f);
        }

        public static void FadeOut(this GameObject obj, float time)
        {
            Fade(obj, time, 0f, new TweenParms().OnComplete(delegate { obj.renderer.enabled = false; }));
        }

        public static void Popup(this GameObject obj, float time)
        {
            HOTween.To(obj.transform, time, "localScale", Vector3.one);
        }

        public static void PopupFadeIn(this GameObject obj, float time)
        {
            obj.transform.localScale = Vector3.zero;
            obj.Popup(time);
            obj.FadeIn(time);
        }

        public static void Blink(this GameObject obj, float time)
        {
            Fade(obj, time, 0f, new TweenParms().Loops(-1, LoopType.Yoyo));
        }

        static void Fade(GameObject obj, float time, float alpha, TweenParms parms, float from = -1f)
        {
            object tinted = (object)obj.GetComponent<tk2dSprite>() ?? obj.GetComponent<tk2dTextMesh>();
            FieldInfo field = tinted.GetType().GetField("color");
            Color color = (Color)field.GetValue(tinted);
            if (from >= 0)
            {
                color.a = from;
                field.SetValue(tinted, color);
            }
            color.a = alpha;
            HOTween.To(tinted, time, parms.Prop("color", color));
        }
    }
}
