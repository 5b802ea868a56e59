/*
 * Lazily created singleton on a persistent GameObject. It holds default request headers, starting
 * with Accept: application/json, and creates request objects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NetworkRequestManager : MonoBehaviour
{
    private static NetworkRequestManager self;
    private Dictionary<string, string> _headers = new Dictionary<string, string>();

    public static NetworkRequestManager getInstance()
    {
        // A destroyed instance compares equal to null in Unity, so a fresh one is created.
        if (self == null)
        {
            GameObject networkRequestManager = new GameObject("networkRequestManager");
            DontDestroyOnLoad(networkRequestManager);

            self = networkRequestManager.AddComponent<NetworkRequestManager>();
            self.init();
        }

        return self;
    }

    public Dictionary<string, string> headers
    {
        get
        {
            return _headers;
        }
    }

    //--
    private void init()
    {
        _headers.Add("Accept", "application/json");
    }

    public NetworkRequest getNetworkRequestInstance()
    {
        // The Hashtable copies the headers, so later changes made through headers affect only
        // requests created afterwards.
        return new NetworkRequest(new Hashtable(_headers));
    }

    public ImageNetworkRequest getImageNetworkRequestInstance()
    {
        return new ImageNetworkRequest();
    }
}
