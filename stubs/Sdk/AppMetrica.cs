// Stand-in for the AppMetrica analytics SDK: no analytics server here; it logs each event.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Debug.Log("AppMetrica: " + message + " " + string.Join(",", parameters));
    }
}
