// Stand-in for the AppsFlyer attribution SDK: no attribution network here. It logs what it is
// asked; the conversion data is that of an organic install, sent on the main thread by SendMessage
// to the object named in init.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static string s_ObjectName;

    public static void setIsDebug(bool isDebug)
    {
        Debug.Log("AppsFlyer: setIsDebug " + isDebug);
    }

    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("AppsFlyer: setAppsFlyerKey " + key);
    }

    public static void setAppID(string appId)
    {
        Debug.Log("AppsFlyer: setAppID " + appId);
    }

    public static void init(string devKey, string objectName)
    {
        Debug.Log("AppsFlyer: init " + objectName);
        s_ObjectName = objectName;
    }

    public static void getConversionData()
    {
        Engine.Post(() => GameObject.Find(s_ObjectName)?.SendMessage("didReceiveConversionData", "{\"af_status\":\"Organic\"}"));
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer: trackRichEvent " + eventName + " " + string.Join(",", eventValues));
    }
}
