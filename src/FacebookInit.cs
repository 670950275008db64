/*
 * Starts the Facebook SDK when the object starts and logs once initialisation completes.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookInit : MonoBehaviour
{
    private void Start()
    {
        FB.Init(OnInitComplete, null, null);
    }

    private void OnInitComplete()
    {
        Debug.Log("FacebookInit:: OnInitComplete");
    }
}
