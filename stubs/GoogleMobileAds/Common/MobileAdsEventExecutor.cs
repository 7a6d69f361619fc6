// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Common.MobileAdsEventExecutor): the
// ad service answers a load later, never inside the call that asked; its answers are raised on the
// main thread in the next frame's Update by a hidden behaviour kept across scenes, made on first
// use and made again once the engine's world it lived in is gone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class MobileAdsEventExecutor : MonoBehaviour
    {
        private static MobileAdsEventExecutor instance;

        private static List<Action> actions = new List<Action>();

        internal static void ExecuteInUpdate(Action action)
        {
            // A destroyed executor compares equal to null: its world and its answers are gone.
            if (instance == null)
            {
                actions.Clear();
                GameObject go = new GameObject("MobileAdsMainThreadExecuter");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MobileAdsEventExecutor>();
            }
            actions.Add(action);
        }

        private void Update()
        {
            Action[] due = actions.ToArray();
            actions.Clear();
            foreach (Action action in due)
            {
                action();
            }
        }
    }
}
