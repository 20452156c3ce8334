/*
 * Shows a Unity Ads rewarded video and rewards a random member of the carried squad. Awake
 * registers this object as listener and initializes the SDK. OnUnityAdsReady enables the button
 * once the rewarded placement is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class 广告 : MonoBehaviour, IUnityAdsListener
{
    public Rest rest;
    public string 广告id = "YOUR_UNITY_ADS_GAME_ID";
    public bool testMode = true;
    public string 奖励广告id = "Rewarded_Android";
    public Button 广告按钮;
    private void Awake()
    {
        Advertisement.AddListener(this);
        Advertisement.Initialize(广告id, testMode);
    }
    public void 看广告()
    {
        Advertisement.Show(奖励广告id);
    }

    public void OnUnityAdsReady(string surfacingId)
    {
        if (surfacingId == 奖励广告id)
        {
            广告按钮.interactable = true;
        }
    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // The int Random.Range excludes its upper bound, so the index runs from 0 to Count-1; a
        // Failed result gives no reward.
        小人 奖励小人 = Data.Instance.玩家.携带小队[Random.Range(0, Data.Instance.玩家.携带小队.Count)];
        //广告播完后可以的奖励
        if (showResult == ShowResult.Finished)
        {
            奖励小人.力量 += 2;
            rest.提示(string.Format("{0}{1}提升力量2点", 奖励小人.职业.名称,奖励小人.名称));
        }
        //广告未播完
        if (showResult == ShowResult.Skipped)
        {
            奖励小人.技巧 += 2;
            rest.提示(string.Format("{0}{1}提升技巧2点", 奖励小人.职业.名称, 奖励小人.名称));
        }
    }
}
