/*
 * Waits a set number of seconds, logs whether the network is reachable, then picks what the
 * startup scene does next. When the counter's data sender has _ui equal to 1 and is not yet
 * initialised, it shows either the server panel or the no-internet panel and destroys the other.
 * Otherwise, if still not initialised, it shows ads and loads scene 1. PlayNext is a separate
 * entry that also loads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Beninners : MonoBehaviour
{
    public float timeDistance = 5f;
    private float _time;
    public GameObject inet; 
    public GameObject sserver;
    public GameObject playBG;
    public float cur = 0f;

    IEnumerator Start()
    {
        // cur sums frame times, so with timeDistance 5 at 60 fps the loop yields about 300 frames
        // before going on.
        while (cur < timeDistance) {
            cur += Time.deltaTime;
            yield return null;
        }

        FoobarCounter t = FindObjectOfType<FoobarCounter>();
        if (NetPoint.status == NetworkStatus.Available)
        {
            Dictionary<string,object> eventValue = new Dictionary<string,object>();
            eventValue.Add("inet", "ok");
            AppMetrica.Instance.ReportEvent("getDataProbleb", eventValue);
        }
        else
        {
            Dictionary<string,object> eventValue = new Dictionary<string,object>();
            eventValue.Add("inet", "no");
            AppMetrica.Instance.ReportEvent("getDataProbleb", eventValue);
        }

        // If _init is already true, neither branch runs and the coroutine ends without loading any
        // scene.
        if ((t.dataSender._ui == 1 && !t.dataSender._init)) {
            if (NetPoint.status == NetworkStatus.Available)
            {
                sserver.SetActive(true);
                Destroy(inet.gameObject);
            }
            else
            {
                inet.SetActive(true);
                Destroy(sserver.gameObject);
            }
        } else if (!t.dataSender._init){
            PlayAds();
        }
    }
    public void PlayAds()
    {
        FileAdsController a = FindObjectOfType<FileAdsController>();
        a.ShowAds();
        SceneManager.LoadScene(1);
    }

    public void PlayNext()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.Portrait;
        // Portrait is set first, then AutoRotation; with landscape autorotation off, the screen
        // can only turn between the allowed portrait orientations.
        Screen.orientation = ScreenOrientation.AutoRotation;
        SceneManager.LoadScene(1);
    }
}
