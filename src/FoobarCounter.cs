using System;
using UnityEngine;

/// <summary>
/// Start-screen data: dataSender tells Beninners what to show. It keeps the Firebase token, starts
/// the attribution and sends the install event once the attribution string arrives.
/// </summary>
public class FoobarCounter : MonoBehaviour
{
    [Serializable]
    public class DataSender
    {
        // 1 shows the server or no-internet panel instead of the ad and home page.
        public int _ui;
        // Once set, the start screen does nothing after its wait.
        public bool _init;
    }

    public DataSender dataSender = new DataSender();

    public string firebaseToken { get; private set; }
    public string userInfo { get; private set; }

    void Start()
    {
        FindObjectOfType<FileAdsController>().Initial((info, medias, camp) =>
        {
            userInfo = info;
            FileAdsController.SendData();
        });
    }

    public void SetFirebaseToken(string token)
    {
        firebaseToken = token;
    }
}
