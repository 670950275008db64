/*
 * Checks and fixes Firebase dependencies on Awake. Only when they are available does it subscribe
 * to messaging token and message events. Each new token is passed to the scene's FoobarCounter;
 * incoming messages are only logged.
 */
using Firebase;
using Firebase.Messaging;
using UnityEngine;

public class FirebaseInit : MonoBehaviour
{
    private void Awake()
    {
        // Initialize Firebase
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                Debug.Log("FirebaseInit:: Success");
                // With any other dependency status these handlers are never attached, so no token
                // reaches FoobarCounter.
                FirebaseMessaging.TokenReceived += OnTokenReceived;
                FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
            else
            {
                Debug.LogErrorFormat("FirebaseInit:: Could not resolve all Firebase dependencies: {0}", dependencyStatus);
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
        // Looks up the counter at the moment the token arrives rather than holding a reference.
        FoobarCounter counter = FindObjectOfType<FoobarCounter>();
        counter.SetFirebaseToken(token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
