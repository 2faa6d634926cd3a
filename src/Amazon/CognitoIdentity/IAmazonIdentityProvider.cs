/*
 * Declares an identity provider contract: an identity-changed event, an asynchronous refresh that
 * reports through a callback carrying caller state, a settable login map, and getters for provider
 * name, identity id and token.
 */
using System;
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    public interface IAmazonIdentityProvider
    {
        event EventHandler<IdentityChangedArgs> IdentityChangedEvent;
        void RefreshAsync(AmazonServiceCallback callback, object state);

        Dictionary<string, string> Logins { get; set; }

        string getProviderName();
        string GetCurrentIdentityId();
        string GetCurrentOpenIdToken();
    }
}
