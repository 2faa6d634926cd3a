namespace Amazon.CognitoSync.SyncManager
{
    /// <summary>
    ///   A delegate which is created to represent all Cognito Callbacks.
    /// </summary>
    public delegate void AmazonCognitoCallback(AmazonCognitoResult result);
}
