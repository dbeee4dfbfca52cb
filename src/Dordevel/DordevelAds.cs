using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dordevel.Ads;

namespace Dordevel {
    /// <summary>
    /// This class contains the main Dordevel Ads calls.
    /// Import a single Dordevel scene prefab to your Scene.
    /// </summary>
    public class DordevelAds : MonoBehaviour {

        /// <summary>
        /// Init immediately after installing
        /// </summary>
        public bool showOnStart = false;

        public static RenvanexButton seeAlsoButton;

        /// <summary>
        /// Triggered when the user closed the ad
        /// </summary>
        public static event Action AdClosed = () => { };

        /// <summary>
        /// Triggered when the user left app because of Ad (e.g. for downloading)
        /// </summary>
        public static event Action AdLeftApplication = () => { };

        /// <summary>
        /// Triggered when button was loaded successfully 
        /// </summary>
        public static event Action ButtonLoaded = () => { };

        /// <summary>
        /// Called when push arrived from backend.
        /// </summary>
        public static event Action<string> PushReceived = (s) => { };

        private static DordevelAds m_Instance;
        public static DordevelAds instance {
            get {
                if (m_Instance == null) {
                    m_Instance = FindObjectOfType<DordevelAds>();
                }
                return m_Instance;
            }
        }

        static AndroidJavaObject dordevelSDKObject = null;

#region Unity System Methods

        private void Start() {
            // Only the first instance found survives; later copies destroy themselves before
            // initialising so the native ad loader is called once.
            if (instance != this) {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            // The Android side sends its messages to this object by name, so ad close notices,
            // push messages and button data arrive only while this name stays unchanged.
            gameObject.name = "UnityDordevelSDKPlugin";
            InitRenvanexSDK(showOnStart);
        }
        
#endregion

        private void InitRenvanexSDK(bool showOnStart) {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The SDK calls are made on the current Unity activity, so every later call goes to
            // that activity object rather than a separate SDK instance.
            dordevelSDKObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            dordevelSDKObject.Call("LoadAd", new object[] { showOnStart });
        }

        public void PushReceiver(string message) {
            PushReceived(message);
        }

        /// <summary>
        /// Returns true if ad was loaded and can be shown
        /// </summary>
        public static bool isAdReady {
            get {
                // Returns false until Start has run on the surviving instance, because the
                // activity object is set only there.
                return dordevelSDKObject == null ? false : dordevelSDKObject.Call<bool>("isAdReady");
            }
        }
        /// <summary>
        /// Show ad on the screen (if ad was loaded, anyway use isAdReady check before this method is called)
        /// </summary>
        public static void ShowAd() {
            if (dordevelSDKObject != null)
                dordevelSDKObject.Call("ShowAd");
        }

        /// <summary>
        /// **(Not implemented on Android)** Shows dialog window for asking permission to show notifications. 
        /// </summary>
        public void AskAndEnableNotifications() {
            Debug.Log("Not implemented in android");
        }

        public static void LoadButton() {
            if (dordevelSDKObject != null)
                dordevelSDKObject.Call("LoadButton");
        }
        public static void RunButtonAction() {
            if (dordevelSDKObject != null)
                dordevelSDKObject.Call("RunButtonAction");
        }
        /// <summary>
        /// Only "ad_closed" is handled; AdLeftApplication is never raised here, and any other
        /// message is logged as an error.
        /// </summary>
        public void MessageHandler(string message) {
            switch (message) {
                case "ad_closed":
                    AdClosed();
                    break;
                default:
                    Debug.LogError("Unhandled message : " + message);
                    break;
            }
        }

        /// <summary>
        /// Expects a JSON object with string fields "text" and "image", the image being base64
        /// encoded; if either key is absent, nothing is stored and ButtonLoaded is not raised.
        /// </summary>
        public void ButtonReceiver(string buttonData) {
            var data = Json.Deserialize(buttonData) as Dictionary<string, object>;
            if (data == null) {
                Debug.LogError("Error decode json");
                return;
            }
            var button = new RenvanexButton();
            object textObj = string.Empty;
            if (data.TryGetValue("text", out textObj)) {
                button.Text = textObj as string;
                
            } else {
                Debug.LogError("ButtonText Parse Error");
                return;
            }
            object imageObj = string.Empty;
            if (data.TryGetValue("image", out imageObj)) {
                // A 1x1 placeholder that LoadImage resizes to the decoded image; if decoding fails
                // the button keeps this placeholder and is still stored.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                byte[] imageBytes = System.Convert.FromBase64String(imageObj as string);
                if (imageBytes != null) {
                    if (!texture.LoadImage(imageBytes)) {
                        Debug.LogError("ButtonImage Load Error");
                    }
                }
                button.Texture = texture;

            } else {
                Debug.LogError("ButtonImage Parse Error");
                return;
            }
            // Replaces any previously loaded button before listeners are notified.
            seeAlsoButton = button;
            
            ButtonLoaded();
        }
    }
}
