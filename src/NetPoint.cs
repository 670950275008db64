/*
 * At start, a web request is sent, and the shared static status is set to NotAvailable if it fails
 * and Available otherwise. Until the request completes, status keeps its earlier value.
 */
using System.Collections;
using UnityEngine;

public class NetPoint : MonoBehaviour
{
    public static NetworkStatus status;

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error counts as no connection.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    void Start()
    {
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            // handle connection status here
            status = isConnected ? NetworkStatus.Available : NetworkStatus.NotAvailable;
        }));
    }
}
