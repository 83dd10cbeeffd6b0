// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity: FB, InitDelegate,
// HideUnityDelegate). Init marks the SDK initialised and calls the init callback at once;
// ActivateApp and LogAppEvent print what they log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public sealed class FB {
        private FB() {
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            if (onInitComplete != null) {
                onInitComplete();
            }
        }

        public static void ActivateApp() {
            Debug.Log("FB: ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) {
            string text = "FB: LogAppEvent " + logEvent;
            if (valueToSum.HasValue) {
                text += " valueToSum=" + valueToSum.Value;
            }
            if (parameters != null && parameters.Count > 0) {
                text += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            }
            Debug.Log(text);
        }
    }
}
