using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Collections;


public class NetworkRequest : InGThreadReturner.ThreadJumper
{
    public static string logFileName
    {
        get
        {
            return Application.streamingAssetsPath + "/network_logs.txt";
        }
    }


    private Hashtable headers;
    private WWW _www;
    private string url;
    private NetworkRequestResiver resiver;

    public NetworkRequest(Hashtable headers)
    {
        this.headers = headers;
    }

    public enum NetworkRequestError
    {
        todo,
    }
    public interface NetworkRequestResiver
    {
        void onSuccessRequest(NetworkRequest request, string answer);
        void onFailureRequest(NetworkRequest request, NetworkRequestError error);
    }

    //--

    public void send(string url)
    {
        send(url, null, null);
    }

    public void send(string url, Dictionary<string, string> postParams)
    {
        send(url,postParams,null);
    }

    public void send(string url, NetworkRequestResiver resiver)
    {
        send(url, null, resiver);
    }

    public void send(string url, Dictionary<string, string> postParams, NetworkRequestResiver resiver)
    {
        if (url == null)
        {
            Debug.Log("url == null!");
            if (resiver != null)
            {
                resiver.onFailureRequest(this, NetworkRequestError.todo);
            }

            return;
        }

        this.url = url;

        StringBuilder logSB = new StringBuilder("url: ");
        logSB.Append(url);

        this.resiver = resiver;
        
        //fix headers dictionary
        logSB.Append(" headers: ");
        Dictionary<string, string> wwwHeaders = new Dictionary<string, string>();

        foreach (DictionaryEntry he in headers)
        {
            logSB.Append(he.Key);
            logSB.Append(": ");
            logSB.Append(he.Value);
            logSB.Append(" ");

            wwwHeaders.Add(he.Key.ToString(), he.Value.ToString());
        }
        
        StringBuilder logFileSB = new StringBuilder(logSB.ToString());

        WWWForm form = null;

        if (postParams != null)
        {
            form = new WWWForm();

            logSB.Append(" postParams: ");
            logFileSB.Append(" postParams: ");

            foreach (KeyValuePair<string, string> pr in postParams)
            {
                form.AddField(pr.Key, pr.Value);

                logSB.Append(" [");
                logFileSB.Append(" [");

                logSB.Append(pr.Key);
                logFileSB.Append(pr.Key);

                logSB.Append("] => ");
                logFileSB.Append("] => ");

                //--log limit
                if (pr.Value == null)
                {
                    logSB.Append("null");
                    logFileSB.Append("null");
                }
                else if (pr.Value.Length > 2000)
                {
                    logSB.Append("so large");
                    logFileSB.Append(pr.Value);
                }
                else
                {
                    logSB.Append(pr.Value);
                    logFileSB.Append(pr.Value);
                }
            }
        }

        //--
        #if !NO_LOG
        Debug.Log(logSB.ToString());
        #endif
        writeLog(logFileSB.ToString());
        
        _www = new WWW(url, (form != null)?form.data:null, wwwHeaders);

        //this is a must!
        //В некоторых версиях WWW.isDone никогда не возвращает true.
        InGThreadReturner.getInstance().addJumper(this);
    }

    public WWW www
    {
        get
        {
            return _www;
        }
    }

    public bool isDone()
    {
        if (_www == null) return false;
        return _www.isDone;
    }

    public void inGThread()
    {
        StringBuilder logSB = new StringBuilder("url:");
        StringBuilder logFileSB = new StringBuilder("url:");

        logFileSB.Append(url);
        logSB.Append(url);
        
        if (!String.IsNullOrEmpty(_www.error))
        {
            logFileSB.Append(" WWW:error:");
            logSB.Append(" WWW:error:");

            logFileSB.Append(_www.error);
            logSB.Append(_www.error);
            
            Debug.LogError(logSB.ToString());
            writeLog(logFileSB.ToString());

            if (resiver != null)
            {
                resiver.onFailureRequest(this, NetworkRequestError.todo);
            }

            return;
        }
        

        string answer = _www.text;

        logSB.Append(" headers: ");
        logFileSB.Append(" headers: ");

        foreach (KeyValuePair<string, string> pr in www.responseHeaders)
        {
            logSB.Append(pr.Key);
            logFileSB.Append(pr.Key);

            logSB.Append(": ");
            logFileSB.Append(": ");

            logSB.Append(pr.Value);
            logFileSB.Append(pr.Value);
        }

        logSB.Append(" answer:");
        logFileSB.Append(" answer:");

        //--log limit
        if (answer == null)
        {
            logSB.Append("null");
            logFileSB.Append("null");
        }
        else if (answer.Length > 2000)
        {
            logSB.Append("so large");
            logFileSB.Append(answer);
        }
        else
        {
            logSB.Append(answer);
            logFileSB.Append(answer);
        }

        //--
        #if !NO_LOG
        Debug.Log(logSB.ToString());
        #endif
        writeLog(logFileSB.ToString());
        
        if (resiver != null)
        {
            resiver.onSuccessRequest(this,answer);
        }
    }

    private void writeLog(string data)
    {
    }
}
