/*
 * Static holder of Cognito credentials and a sync manager, tied to Facebook login, and Initialize
 * must run before any other member. After that, each Facebook login loads the Facebook token into
 * the credentials and fetches credentials asynchronously, while logout clears them.
 */
using System;
using UnityEngine;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;

public class GRCognito 
{
  public static event Action onRefreshCreds;

  public static bool available
  {
    get;
    protected set;
  }

  protected static CognitoSyncManager _syncManager;

  public static CognitoAWSCredentials credentials
  {
    get;
    protected set;
  }
  
  public static void Initialize()
  {
    credentials = new CognitoAWSCredentials("us-east-1:YOUR_IDENTITY_POOL_ID", Amazon.RegionEndpoint.USEast1);
    _syncManager = new DefaultCognitoSyncManager(credentials, new Amazon.CognitoSync.AmazonCognitoSyncConfig() { RegionEndpoint = Amazon.RegionEndpoint.USEast1 });
    
    // Calling Initialize again would build new objects and add both handlers a second time.
    GRFacebook.onLoggedIn += RefreshCreds;
    GRFacebook.onLoggedOut += OnFacebookLoggedOut;
  }

  public static Dataset OpenOrCreateDataset(string name)
  {
    return _syncManager.OpenOrCreateDataset(name);
  }

  public static void SetFacebookToken()
  {
    if (!GRFacebook.loggedIn)
    {
      return;
    }

    Debug.Log("CLEARING CREDENTIALS...");
    // Cleared first so that the request that follows starts without the previous identity and
    // credentials.
    credentials.ClearCredentialsAndIdentity();
    credentials.AddLogin("graph.facebook.com", GRFacebook.accessToken);
  }
  
  public static void RefreshCreds()
  {
    if (!GRFacebook.loggedIn)
    {
      return;
    }

    SetFacebookToken();
    credentials.GetCredentialsAsync(OnRefreshCreds, "Facebook Login");
  }

  public static void OnFacebookLoggedOut()
  {
    credentials.ClearCredentialsAndIdentity();
  }

  protected static void OnRefreshCreds(AmazonServiceResult result)
  {
    if (result.Exception != null)
    {
      Debug.Log("Refresh Cognito Creds Failed: " + result.Exception.Message);
    }
    else
    {
      // Only ever set to true here; a failure or a logout leaves it unchanged.
      available = true;
    }

    // Raised on success and on failure alike, so subscribers check available.
    if (onRefreshCreds != null)
    {
      onRefreshCreds();
    }
  }
}
