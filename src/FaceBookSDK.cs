using System;
using UnityEngine;

namespace Facebook.Unity.Example
{
    /// <summary>
    /// On the "Main" object: initialises Facebook once, and shares the game's store link.
    /// </summary>
    public class FaceBookSDK : MonoBehaviour
    {
        void Awake()
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }

        public void Share()
        {
            Uri link = new Uri("https://play.google.com/store/apps/details?id=" + Shop.PACKAGE_NAME);
            FB.ShareLink(link, result => Debug.Log("Shared: " + result.PostId));
        }
    }
}
