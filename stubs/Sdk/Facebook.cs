// Stand-in for the Facebook SDK (Facebook.Unity): no sign-in service here; Init logs and calls
// back on the next frame.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            Debug.Log("FB: Init");
            Engine.Post(() => onInitComplete?.Invoke());
        }
    }
}
