// Stand-in for the game engine's API (UnityEngine): the Java bridge; the current activity stands in for the ad SDK's Android side (an ad service).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) { Debug.LogError("AndroidJavaObject: no method " + methodName); }
        public virtual T Call<T>(string methodName, params object[] args) { Debug.LogError("AndroidJavaObject: no method " + methodName); return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_ClassName;

        public AndroidJavaClass(string className) { m_ClassName = className; }

        /// <summary>com.unity3d.player.UnityPlayer's currentActivity is the ad service; nothing else exists.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AdServiceActivity();
            Debug.LogError("AndroidJavaClass: no static field " + m_ClassName + "." + fieldName);
            return default(T);
        }
    }

    /// <summary>
    /// An ad loads in one frame; ShowAd shows the loaded ad (logs it), and on the next frame it is closed:
    /// the message "ad_closed" goes to the object UnityDordevelSDKPlugin's MessageHandler (as the engine's
    /// message call does) and the next ad starts loading.
    /// </summary>
    sealed class AdServiceActivity : AndroidJavaObject
    {
        const string Receiver = "UnityDordevelSDKPlugin";
        static readonly List<(int frame, Action action)> s_Later = new List<(int, Action)>();
        bool m_Ready;
        int m_Shown;

        static AdServiceActivity() { EngineLoop.OnFrame += Pump; }

        /// <summary>Runs action on a later frame; what was queued before EngineLoop.Reset (the frame count went back) is dropped.</summary>
        static void Later(Action action) { s_Later.Add((Time.frameCount, action)); }

        static void Pump()
        {
            foreach (var item in s_Later.ToArray())
            {
                if (item.frame == Time.frameCount) continue;
                s_Later.Remove(item);
                if (item.frame < Time.frameCount) item.action();
            }
        }

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "LoadAd": Load(args.Length > 0 && args[0] is bool show && show); break;
                case "ShowAd": Show(); break;
                case "LoadButton": Debug.Log("Ad service: LoadButton (the button data arrives by message)"); break;
                case "RunButtonAction": Debug.Log("Ad service: RunButtonAction"); break;
                default: base.Call(methodName, args); break;
            }
        }

        public override T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "isAdReady" && typeof(T) == typeof(bool)) return (T)(object)m_Ready;
            return base.Call<T>(methodName, args);
        }

        void Load(bool showWhenLoaded)
        {
            Debug.Log("Ad service: loading an ad");
            Later(() => { m_Ready = true; Debug.Log("Ad service: ad loaded"); if (showWhenLoaded) Show(); });
        }

        void Show()
        {
            if (!m_Ready) { Debug.Log("Ad service: no ad loaded"); return; }
            m_Ready = false;
            Debug.Log("Ad service: showing ad " + ++m_Shown);
            Later(() =>
            {
                Debug.Log("Ad service: ad closed");
                GameObject receiver = GameObject.Find(Receiver);
                if (receiver) receiver.SendMessage("MessageHandler", "ad_closed");
                Load(false);
            });
        }
    }
}
