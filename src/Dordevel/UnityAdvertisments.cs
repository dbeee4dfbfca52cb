/*
 * Shows rewarded videos through UnityEngine.Advertisements. Start initializes the service with
 * gameId. PlayVideoAd shows a placement only when the service reports it ready. A placement that
 * is not ready is logged and dropped. A show that is skipped or fails never reaches the callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Dordevel.Advertisement {
    /// <summary>
    /// Rewarded videos through UnityEngine.Advertisements; the callback gets the placement and runs
    /// only when the video was watched to the end.
    /// </summary>
    public class UnityAdvertisments : MonoBehaviour {
        public string gameId = "1000000";

        private static UnityAdvertisments m_Instance;
        public static UnityAdvertisments instance {
            get {
                if (m_Instance == null) {
                    m_Instance = FindObjectOfType<UnityAdvertisments>();
                }
                return m_Instance;
            }
        }

        private void Start() {
            UnityEngine.Advertisements.Advertisement.Initialize(gameId);
        }

        public void PlayVideoAd(string placement, Action<string> callback) {
            // Nothing is queued or retried here, so a caller asking again must call PlayVideoAd
            // again.
            if (!UnityEngine.Advertisements.Advertisement.IsReady(placement)) {
                Debug.Log("Video ad not ready: " + placement);
                return;
            }
            UnityEngine.Advertisements.Advertisement.Show(placement, new ShowOptions {
                resultCallback = (ShowResult result) => {
                    if (result == ShowResult.Finished) {
                        // The placement is passed back, so one handler can tell apart rewards from
                        // several placements.
                        callback(placement);
                    }
                }
            });
        }
    }
}
