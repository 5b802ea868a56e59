/*
 * Downloads an image with WWW and hands it to a callback on the main thread. load starts the
 * download and registers with InGThreadReturner, which calls inGThread once the download reports
 * done.
 */
using UnityEngine;

public class ImageNetworkRequest : InGThreadReturner.ThreadJumper
{
    private WWW www;
    private Texture2D texture;
    private OnImageLoaded cb;

    public delegate void OnImageLoaded(ImageNetworkRequest request, Texture2D img);

    public ImageNetworkRequest()
    {
    }

    public void load (string url, OnImageLoaded cb, int w, int h)
    {
        if (url == null)
        {
            Debug.LogWarning("url == null!");
            // A null URL reports a null texture at once, before any download starts.
            if (cb != null) cb(this,null);
            return;
        }

        www = new WWW(url);
        texture = new Texture2D(w, h);

        this.cb = cb;

        //this is must! 
        //А то в некоторых версиях WWW.isDone никогда не возвращает true.
        InGThreadReturner.getInstance().addJumper(this);
    }

    public bool isDone()
    {
        if (www == null) return false;
        return www.isDone;
    }

    public	void inGThread ()
    {
        www.LoadImageIntoTexture(texture);

        if (cb != null) cb(this, texture);
    }


}
