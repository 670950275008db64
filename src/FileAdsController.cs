/*
 * Caches and shows Chartboost interstitials, starts AppsFlyer attribution and turns its conversion
 * data into a compact user-info string. Initial stores the callback and passes this object's name
 * to AppsFlyer.init, which the plugin uses to deliver didReceiveConversionData here. That handler
 * fills the static data map through ParseData, updates camp and medias, reports both to AppMetrica
 * and calls the stored callback with GetUserInfo's string. Initial therefore has to run before
 * conversion data can arrive. SendData later reads the static medias to report a registration.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FileAdsController : MonoBehaviour {

    /// <summary>
    /// Set once the first LateUpdate has requested an interstitial; Awake returns early when it is
    /// already set.
    /// </summary>
    bool _inited;
    float _currentTime;
    bool _shown;

    /// <summary>
    /// Both stay "none" until conversion data supplies campaign and media_source; SendData sends
    /// nothing while medias is "none".
    /// </summary>
    public static string camp = "none";
    public static string medias = "none";
    static Dictionary<string, string> data = new Dictionary<string, string>();
    /// <summary>
    /// Each prefix names one segment of GetUserInfo's output, filled from the listed conversion
    /// fields. No field appears under two prefixes, which keeps data.Add in ParseData from meeting
    /// a duplicate key.
    /// </summary>
    static Dictionary<string, string[]> mergeData = new Dictionary<string, string[]> { 
        {"uts_",new string[]{ "media_source"} },
        {"utm_",new string[]{ "af_sub1" } },
        {"ucmp_",new string[]{"campaign" } },
        {"ucnt_",new string[]{ "af_adset","adset","af_channel","adset_id"}},
        {"lid_",new string[]{"af_siteid" }},
        {"ofid_",new string[]{ "af_sub_siteid"}},
        {"key_",new string[]{"af_sub2" }},    
        {"aid_",new string[]{  "adgroup","af_ad" } },
    };

    /// <summary>
    /// Fields whose value is written after a label: an adset of "A" is output as "aid|A".
    /// </summary>
    static Dictionary<string, string> additionalId = new Dictionary<string, string> { 
        {"adset","aid" },
        { "af_channel","source"},
        { "adset_id","as.id"}
    };

    /// <summary>
    /// Prefixes whose segment takes only its first field when that field is present; see
    /// GetUserInfo.
    /// </summary>
    static Dictionary<string, bool> multiData = new Dictionary<string, bool> { 
        {"aid_",true},
        {"ucnt_",true}
    };

    Action<string, string, string> onInit;

    public bool init;

    void Awake()
    {
        if (_inited)
            return;
        // Keeps this object, and the failure handler subscribed below, across scene loads.
        DontDestroyOnLoad(this);
        Debug.Log("Chartboost cacheInterstitial");
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += OnFailToLoadInterstitial;
    }

    private void LateUpdate()
    {
        // The first cache request waits until the first LateUpdate and is not repeated after that.
        if (!_inited)
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            _inited = true;
        }
    }
    void OnFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log("Chartboost didFailToLoadInterstitial: " + error);
    }

    void OnFailToLoadRewardVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log("Chartboost didFailToLoadRewardedVideo: " + error);
    }


    /// <summary>
    /// When nothing is cached yet the call only requests an interstitial, so a later call can show
    /// it.
    /// </summary>
    public void ShowAds()
    {
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        else
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }


    public void Initial(Action<string, string,string> OnInit)
    {
        // Portrait autorotation is turned off before switching to AutoRotation, so the screen
        // cannot rotate into portrait.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.orientation = ScreenOrientation.AutoRotation;
        onInit = OnInit;
        string appsFlyerKey = "YOUR_APPSFLYER_DEV_KEY";
        Application.runInBackground = true;
        AppsFlyer.setIsDebug(true);
        AppsFlyer.setAppsFlyerKey(appsFlyerKey);
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.init(appsFlyerKey,gameObject.name);
        AppsFlyer.getConversionData();
    }

    /// <summary>
    /// Reports af_complete_registration at most once per device, because the PlayerPrefs flag is
    /// set only after sending. While medias is still "none" nothing is sent and the flag stays
    /// unset, so a later call can retry. Later matches win: a source containing both "facebook" and
    /// "googlead" is sent as "Google Ads", and a source matching none is sent with an empty method.
    /// </summary>
    public static void SendData()
    {
        if (PlayerPrefs.HasKey("trackInstall"))
            return;
        string medias_s = string.Empty;
        if (medias.ToLower().Contains("facebook"))
            medias_s = "Facebook";
        if (medias.ToLower().Contains("appsflyer_test"))
            medias_s = "Facebook";
        if (medias.ToLower().Contains("googlead"))
            medias_s = "Google Ads";
        Debug.LogError("SendData "+medias_s+ " "+medias);
        if (medias != "none")
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("af_registration_method", medias_s);
            AppsFlyer.trackRichEvent("af_complete_registration", eventValue);
            PlayerPrefs.SetInt("trackInstall",1);
        }
    }

    public void didReceiveConversionData(string conversionData)
    {
        Debug.Log("AF: On ReceiveConversionData");
        init = true;
        JSONObject json = JSONObject.Create(conversionData);
        // ParseData must run before GetUserInfo, which reads only the data map it fills.
        ParseData(json);
        if (json.HasField("campaign"))
            camp = json["campaign"].str;
        if (json.HasField("media_source"))
            medias = json["media_source"].str;
        Dictionary<string, object> eventValue = new Dictionary<string, object>();
        eventValue.Add("camp", camp);
        eventValue.Add("medias", medias);
        AppMetrica.Instance.ReportEvent("getApps", eventValue);
        onInit(GetUserInfo(), medias,camp);
    }

    void ParseData(JSONObject json)
    {
        // Cleared first, so each conversion payload replaces the previous one and Add meets no
        // leftover key.
        data.Clear();
        foreach (KeyValuePair<string,string[]> pair in mergeData)
        {
            foreach(string s in pair.Value)
            {
                if (json.HasField(s))
                    data.Add(s, json[s].str);
            }
        }
    }
    /// <summary>
    /// Builds one segment per prefix, joined by "_", with its values joined by "|" and "0" for a
    /// missing field. For a multi prefix a present first field is used alone; a missing first field
    /// adds nothing and the remaining fields are handled like ordinary ones. Examples: media_source
    /// "fb" gives "uts_fb"; ucnt_ with only adset "A" gives "ucnt_aid|A|0|0".
    /// </summary>
    string GetUserInfo()
    {
        string out_d = string.Empty;
        foreach (KeyValuePair<string, string[]> pair in mergeData)
        {
            out_d += pair.Key;
            bool hasMultiKey = multiData.ContainsKey(pair.Key);
            foreach (string s in pair.Value)
            {
                bool hasKey = data.ContainsKey(s);
                if (hasKey && hasMultiKey)
                {
                    string s2 = additionalId.ContainsKey(s) ? additionalId[s] + "|" : "";
                    out_d += s2 + data[s] + "|";
                    break;
                }
                else if (hasMultiKey)
                    hasMultiKey = false;
                else if (hasKey)
                {
                    string s2 =additionalId.ContainsKey(s)? additionalId[s] + "|":"";
                    out_d += s2 + data[s] + "|";
                }
                else
                    out_d += "0|";
            }
            // Drops the segment's trailing "|" before adding the "_" separator; the final Trim
            // then removes the last "_".
            out_d = out_d.Trim(new char[] { '|' });
            out_d += "_";
        }
        return out_d.Trim(new char[] { '_' });
    }
}
