/*
 * Runs a local HttpListener on a free loopback port, with a background thread that records each
 * request's method, path, Accept and X-Token headers and body in seen. The thread answers with the
 * PNG for /img.png and with "pong " plus the body for anything else. The tests send requests
 * through NetworkRequestManager, load images, and queue HardTaskManager work and cross-thread
 * calls, then pump engine frames with StepUntil, because results come back to the main thread only
 * when a frame is stepped. Every test gets a new instance, so the constructor resets the engine,
 * clears the returner's static initialized flag and starts a new server; Dispose closes the
 * server, which ends Serve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Network requests and background work.</summary>
public class NetworkAndTasksTests : IDisposable
{
    // A 3x2 RGB PNG: top row red, green, blue; bottom row white, black, black.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAFElEQVR42mP4z8DAAMH//4NoIAAARM8F+71fS0sAAAAASUVORK5CYII=");

    /// <summary>
    /// The thread that builds the test is also the one that steps frames, so callbacks are compared
    /// with it to prove they ran on the main thread.
    /// </summary>
    readonly int mainThread = Thread.CurrentThread.ManagedThreadId;
    readonly HttpListener server = new HttpListener();
    /// <summary>
    /// Filled by the server thread under a lock on the list, and read by the tests.
    /// </summary>
    readonly List<string> seen = new List<string>();
    readonly string url;

    public NetworkAndTasksTests()
    {
        EngineHost.Reset();
        // The returner is made once per run of the game; Reset destroyed the last one.
        typeof(InGThreadReturner).GetField("initialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        url = "http://127.0.0.1:" + FreePort() + "/";
        server.Prefixes.Add(url);
        server.Start();
        // The thread is a background thread, so a listener still blocked in GetContext does not
        // keep the process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose() { server.Close(); }

    static int FreePort()
    {
        // Port 0 lets the system choose a free port, and the listener is stopped at once so that
        // the HTTP listener or the refused-connection test can use that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext c = server.GetContext();
                // The whole body is read before answering, so posted fields can be echoed back and
                // recorded.
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                lock (seen) seen.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + c.Request.Headers["Accept"] + " " + c.Request.Headers["X-Token"] + " " + body);
                byte[] answer = c.Request.Url.AbsolutePath == "/img.png" ? Png : Encoding.UTF8.GetBytes("pong " + body);
                c.Response.OutputStream.Write(answer, 0, answer.Length);
                c.Response.Close();
            }
        }
        catch (Exception) { } // the listener was closed
    }

    static void StepUntil(Func<bool> done)
    {
        // Tries up to 500 times, sleeping 10 ms and stepping a 0.02 s frame each time, which is
        // about five seconds of wall time; then it fails with "timed out" if the condition is
        // still false.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Thread.Sleep(10);
            EngineHost.Step(0.02f);
        }
        Assert.True(done(), "timed out");
    }

    [Fact]
    public void RequestsReachServerAndAnswersComeBackOnMainThread()
    {
        NetworkRequestManager manager = NetworkRequestManager.getInstance();
        // A header set on the manager is sent with later requests, as both recorded lines carry
        // t1.
        manager.headers["X-Token"] = "t1";
        var answers = new List<string>();
        Action<string> got = a => { Assert.Equal(mainThread, Thread.CurrentThread.ManagedThreadId); answers.Add(a); };
        manager.getNetworkRequestInstance().send(url + "get", new NetworkRequestDelegate(got, () => answers.Add("failed")));
        // The space in the form value is sent encoded as %20.
        manager.getNetworkRequestInstance().send(url + "post", new Dictionary<string, string> { { "name", "a b" } }, new NetworkRequestDelegate(got, () => answers.Add("failed")));
        StepUntil(() => answers.Count == 2);

        // The GET has an empty body, so its answer is just "pong ".
        Assert.Contains("pong ", answers);
        Assert.Contains("pong name=a%20b", answers);
        // Both requests carry Accept application/json, which the manager adds.
        Assert.Contains("GET /get application/json t1 ", seen);
        Assert.Contains("POST /post application/json t1 name=a%20b", seen);
    }

    [Fact]
    public void RefusedConnectionAndNullUrlReachOnFailure()
    {
        var failures = new List<string>();
        NetworkRequest request = NetworkRequestManager.getInstance().getNetworkRequestInstance();
        // A null URL reports failure at once, on the calling thread, since the check runs before
        // any frame is stepped.
        request.send(null, new NetworkRequestDelegate(a => failures.Add(a), () => failures.Add("null url")));
        Assert.Equal(new[] { "null url" }, failures);

        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // A free port that nothing listens on refuses the connection; the null form value is
        // logged as "[k] => null" and not joined into "nullnull".
        try { NetworkRequestManager.getInstance().getNetworkRequestInstance().send("http://127.0.0.1:" + FreePort() + "/", new Dictionary<string, string> { { "k", null } }, new NetworkRequestDelegate(a => failures.Add(a), () => failures.Add("refused"))); }
        finally { Console.SetOut(console); }
        Assert.Contains("[k] => null", log.ToString());
        Assert.DoesNotContain("nullnull", log.ToString());
        StepUntil(() => failures.Count == 2);
        Assert.Equal("refused", failures[1]);
    }

    [Fact]
    public void ImageArrivesAsTextureOfItsOwnSize()
    {
        ImageNetworkRequest request = NetworkRequestManager.getInstance().getImageNetworkRequestInstance();
        Texture2D img = null;
        int thread = 0;
        // The requested 16 by 16 does not resize the result; the texture keeps the image's own 3
        // by 2 size.
        request.load(url + "img.png", (r, t) => { img = t; thread = Thread.CurrentThread.ManagedThreadId; }, 16, 16);
        StepUntil(() => img != null);

        Assert.Equal(mainThread, thread);
        Assert.Equal(3, img.width);
        Assert.Equal(2, img.height);
        // Texture rows count from the bottom, so the PNG's top row is at y 1 and its bottom row at
        // y 0.
        Assert.Equal(new Color(1, 0, 0), img.GetPixel(0, 1));
        Assert.Equal(new Color(0, 0, 1), img.GetPixel(2, 1));
        Assert.Equal(Color.white, img.GetPixel(0, 0));

        bool called = false;
        // A null URL calls back at once with a null texture.
        request.load(null, (r, t) => { called = t == null; }, 1, 1);
        Assert.True(called);
    }

    [Fact]
    public void HardTaskRunsOffMainThreadAndResultComesBackOnIt()
    {
        int worker = 0, back = 0;
        object result = null;
        HardTaskManager.runHardTask(arg => { worker = Thread.CurrentThread.ManagedThreadId; return (int)arg * 2; },
            r => { back = Thread.CurrentThread.ManagedThreadId; result = r; }, 21);
        StepUntil(() => result != null);
        Assert.Equal(42, result);
        Assert.NotEqual(mainThread, worker);
        Assert.Equal(mainThread, back);

        // A worker thread hands a call to the main thread through the synchronizing object.
        var sync = new InGThreadReturner.GThreadSynchronizeInvoke(InGThreadReturner.getInstance());
        int invoked = back = 0;
        new Thread(() => sync.BeginInvoke(new Action<int>(x => { invoked = x; back = Thread.CurrentThread.ManagedThreadId; }), new object[] { 7 })).Start();
        StepUntil(() => invoked != 0);
        Assert.Equal(7, invoked);
        Assert.Equal(mainThread, back);

        // Later calls, two of them from two threads before one frame, each come back with their own argument.
        var got = new List<int>();
        // Both threads are started and joined before any frame is stepped, so two calls are
        // waiting at once; they may finish in either order, so the list is sorted before
        // comparing.
        var callers = new[] { 8, 9 }.Select(x => new Thread(() => sync.BeginInvoke(new Action<int>(got.Add), new object[] { x }))).ToList();
        callers.ForEach(t => t.Start());
        callers.ForEach(t => t.Join());
        StepUntil(() => got.Count == 2);
        Assert.Equal(new[] { 8, 9 }, got.OrderBy(x => x));
    }

    [Fact]
    public void ThrowingTaskIsLoggedAndOthersGoOnNullActionAnswersAtOnce()
    {
        object nullResult = "unset";
        // A null task calls back at once with a null result, without waiting for a frame.
        HardTaskManager.runHardTask(null, r => nullResult = r, 1);
        Assert.Null(nullResult);

        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            bool thrownCb = false, wrapped = false;
            // A task that throws never reaches its callback; the exception is written to the
            // console.
            HardTaskManager.runHardTask(arg => { throw new InvalidOperationException("boom"); }, r => thrownCb = true, null);
            // This jumper's check looks for "boom" in the captured log and its action sets
            // wrapped, so StepUntil waits for the worker's log line rather than for a fixed time.
            InGThreadReturner.getInstance().addJumper(new InGThreadReturner.ThreadJumperWrapper(() => log.ToString().Contains("boom"), () => wrapped = true));
            StepUntil(() => wrapped);
            Assert.False(thrownCb);
            Assert.Contains("InvalidOperationException: boom", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
