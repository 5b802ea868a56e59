/*
 * Adapts a pair of delegates to NetworkRequest's receiver interface. It passes on the answer text
 * on success and discards the request and the error code.
 */
using System;
using UnityEngine;

public class NetworkRequestDelegate : NetworkRequest.NetworkRequestResiver
{
    private Action<string> onSuccessRequestDelegate;
    private Action onFailureRequestDelegate;

    public NetworkRequestDelegate(Action<string> onSuccessRequestDelegate, Action onFailureRequestDelegate)
    {
        this.onSuccessRequestDelegate = onSuccessRequestDelegate;
        this.onFailureRequestDelegate = onFailureRequestDelegate;
    }

    //--
    public void onSuccessRequest(NetworkRequest request, string answer)
    {
        // Both delegates must be non-null, because they are invoked without a check.
        onSuccessRequestDelegate(answer);
    }

    public void onFailureRequest(NetworkRequest request, NetworkRequest.NetworkRequestError error)
    {
        onFailureRequestDelegate();
    }
}
