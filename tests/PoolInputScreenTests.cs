/*
 * Builds bare engine objects in code to test the object pool, key, axis and mouse input on Button,
 * and the camera, tile, noise, message cloud, finger and button-animation helpers. Pooled makes
 * the protected release call public, and Clicks counts listener calls. Every test starts from
 * EngineHost.Reset in the constructor; At and Make put a new object at an x position, and Round
 * trims floats to three places so they can be compared. Static screen size is put back in finally
 * where a test changes it.
 */
using System;
using System.Linq;
using Assets.modules.utils;
using Assets.modules.utils.pool;
using DarkTonic.MasterAudio;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The object pool, the input helpers and the camera and screen helpers.</summary>
public class PoolInputScreenTests
{
    class Pooled : PoolableMonoBehaviour
    {
        /// <summary>
        /// Makes onReadyToRelease callable so a test can hand an object back to its pool.
        /// </summary>
        public void Done() { onReadyToRelease(); }
    }

    class Clicks : OnClickListener
    {
        public int n;
        /// <summary>
        /// Counts the clicks and always reports the click as handled.
        /// </summary>
        public bool onClick(GameObject go) { n++; return true; }
    }

    public PoolInputScreenTests() { EngineHost.Reset(); }

    static Transform At(string name, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        return go.transform;
    }

    static T Make<T>(string name, float x = 0) where T : Component { return At(name, x).gameObject.AddComponent<T>(); }

    static double[] Round(params float[] v) { return v.Select(x => Math.Round(x, 3)).ToArray(); }

    static Clicks Listen(Button b)
    {
        var c = new Clicks();
        b.addOnClickListener(c);
        return c;
    }

    #region Object pool

    [Fact]
    public void PoolHandsOutReleasesAndReusesObjects()
    {
        int made = 0;
        // The pool builds its two objects up front, and each one gets an Animator so the reset
        // animation can be checked.
        var pool = new BaseObjectPool(2, () => { made++; var p = Make<Pooled>("p"); p.gameObject.AddComponent<Animator>(); return p; });
        Assert.Equal(2, made);

        // With two objects preloaded, the third request makes one more, giving three distinct
        // objects.
        Pooled a = pool.getObject<Pooled>(), b = pool.getObject<Pooled>(), c = pool.getObject<Pooled>();
        Assert.Equal(3, made);
        Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
        Assert.True(b.gameObject.activeSelf);

        // Releasing deactivates the object and plays resetState; the next request gets the same
        // object back and active, without making a new one.
        b.Done();
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal("resetState", b.GetComponent<Animator>().playedState);
        Assert.Same(b, pool.getObject<Pooled>());
        Assert.True(b.gameObject.activeSelf);
        Assert.Equal(3, made);
    }

    [Fact]
    public void NegativeSizeThrowsAndASecondReleaseDoesNotReturnTwice()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => new BaseObjectPool(-1, () => Make<Pooled>("p")));

        // A size of zero builds nothing up front; the second Done does not add a again, so after a
        // is handed back once the next request makes a new object.
        var pool = new BaseObjectPool(0, () => Make<Pooled>("p"));
        Pooled a = pool.getObject<Pooled>();
        a.Done();
        a.Done();
        Assert.Same(a, pool.getObject<Pooled>());
        Assert.NotSame(a, pool.getObject<Pooled>());
    }

    #endregion

    #region Input helpers

    [Fact]
    public void ButtonsAndSignedAxesReadAndMouseClickReachesListener()
    {
        Input.SetButton("Fire1", true);
        Input.SetAxis("Horizontal", 0.5f);
        Assert.True(InputExtension.GetButton("Fire1"));
        // A trailing + or - reads one side of the axis: at 0.5 only "+" is down, and at -0.5 only
        // "-"; an empty name is never down.
        Assert.True(InputExtension.GetButton("Horizontal+"));
        Assert.False(InputExtension.GetButton("Horizontal-"));
        Input.SetAxis("Horizontal", -0.5f);
        Assert.True(InputExtension.GetButton("Horizontal-"));
        Assert.False(InputExtension.GetButton("Horizontal+"));
        Assert.False(InputExtension.GetButton(""));
        // The player postfix goes before the sign, so "Horizontal+" for player 2 becomes
        // "Horizontal_p2+".
        Assert.Equal("Horizontal_p2+", InputExtension.addPlayerPostfix("Horizontal+", 2));
        Assert.Equal("Jump_p1", InputExtension.addPlayerPostfix("Jump", 1));

        var camera = Make<Camera>("cam");
        camera.orthographic = true;
        camera.tag = "MainCamera";
        // The button sits at x 1 with a circle collider so the mouse ray can hit it.
        var button = Make<Button>("btn", 1);
        button.gameObject.AddComponent<CircleCollider2D>();
        Clicks clicks = Listen(button);
        Play.Do("mouse 712 360 down", "mouse 712 360 up");   // on the button: x 1 is 72 px right of the middle
        Assert.Equal(1, clicks.n);
        // Pressing on the button but releasing off it at x 800 adds no click.
        Play.Do("mouse 712 360 down", "mouse 800 360", "mouse 800 360 up");
        Assert.Equal(1, clicks.n);
    }

    [Fact]
    public void ButtonKeysAbortingKeysAndAxisDirections()
    {
        var one = Make<Button>("one");
        one.keyNames = new[] { "Fire1" };
        var combo = Make<Button>("combo");
        combo.keyNames = new[] { "Ctrl", "S" };
        combo.abortingKeyNames = new[] { "Shift" };
        var axis = Make<Button>("axis");
        axis.axisNames = new[] { "Kick" };
        axis.axisDirs = new[] { -1 };
        Clicks oneClicks = Listen(one), comboClicks = Listen(combo), axisClicks = Listen(axis);

        Input.SetButton("Fire1", true);
        Input.SetButton("Ctrl", true);
        // Two frames pass with Fire1 held, yet the single key counts only once.
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.Equal(1, oneClicks.n);   // a single key clicks on the frame it goes down
        Assert.Equal(0, comboClicks.n); // every key of a combination must be held

        Input.SetButton("S", true);
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.Equal(2, comboClicks.n); // a held combination clicks every frame
        // Shift is an aborting key, so holding it stops the held combination from clicking.
        Input.SetButton("Shift", true);
        EngineHost.Step(0.1f);
        Assert.Equal(2, comboClicks.n);

        // Values 1, -1, -0.5, 0 and -1 cross into the negative side at the second and fifth steps;
        // -0.5 stays negative and adds nothing.
        foreach (float v in new[] { 1f, -1f, -0.5f, 0f, -1f })
        {
            Input.SetAxis("Kick", v);
            EngineHost.Step(0.1f);
        }
        Assert.Equal(2, axisClicks.n);  // once per crossing into the negative side

        var pair = Make<Button>("pair");
        pair.axisNames = new[] { "Kick", "Jump" };
        pair.axisDirs = new[] { -1, 1 };
        Clicks pairClicks = Listen(pair);
        // Kick is still -1 from the loop, so only setting Jump to 1 completes the pair, and it
        // clicks once over two frames.
        EngineHost.Step(0.1f);
        Input.SetAxis("Jump", 1);
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.Equal(1, pairClicks.n);  // once when the second axis joins the first, whichever came first
    }

    #endregion

    #region Camera and screen helpers

    [Fact]
    public void ViewportIsLetterboxedOn4By3AndPillarboxedOn21By9()
    {
        // The camera object stays inactive until the private field is set, so ViewPortSetter sees
        // heightIsFixed when the object is switched on.
        Func<bool, Rect> viewport = heightIsFixed =>
        {
            var go = new GameObject("cam");
            go.SetActive(false);
            go.AddComponent<Camera>();
            Kit.Set(go.AddComponent<ViewPortSetter>(), "heightIsFixed", heightIsFixed);
            go.SetActive(true);
            return go.GetComponent<Camera>().rect;
        };
        try
        {
            Screen.SetResolution(1024, 768);
            Rect r = viewport(false);
            // On 1024x768 with a 16:9 view, the height is 1024*9/16 = 576 px, which is 0.75 of the
            // screen, leaving 0.125 above and below.
            Assert.Equal(new[] { 0, 0.125, 1, 0.75 }, Round(r.x, r.y, r.width, r.height));
            Screen.SetResolution(2520, 1080);
            r = viewport(true);
            // On 2520x1080 with a fixed height, the width is 1080*16/9 = 1920 px, which is 0.762
            // of the screen, leaving about 0.119 on each side.
            Assert.Equal(new[] { 0.119, 0, 0.762, 1 }, Round(r.x, r.y, r.width, r.height));
        }
        finally
        {
            // The default 1280x720 screen is restored for later tests.
            Screen.SetResolution(1280, 720);
        }
    }

    [Fact]
    public void TilesInViewAreShownAndOthersHiddenAsTheCameraMoves()
    {
        Transform hard = EngineHost.CreatePrefab("Hard").transform;
        var container = new GameObject("tiles");
        Tile[] tiles = new[] { 0f, 20f, 40f }.Select(x =>
        {
            var t = Make<Tile>("tile", x);
            t.hardPrefab = hard;
            t.transform.parent = container.transform;
            return t;
        }).ToArray();
        var cam = Make<Camera>("cam");
        cam.orthographic = true;
        cam.gameObject.AddComponent<TileViewer>().tileContainer = container.transform;
        // Each tile is written as its child count when shown and "-" when hidden.
        Func<string> shown = () => string.Join("", tiles.Select(t => t.shown ? t.transform.childCount.ToString() : "-").ToArray());

        EngineHost.Step(0.1f);
        // At x 0 only the first tile is in view, and it holds one Hard instance.
        Assert.Equal("1--", shown());
        cam.transform.position = new Vector3(20, 0, 0);
        EngineHost.Step(0.1f);
        Assert.Equal("-1-", shown());
        // The hidden tile has no children left.
        Assert.Equal(0, tiles[0].transform.childCount);
        // A larger orthographic size brings all three tiles at 0, 20 and 40 into view.
        cam.orthographicSize = 20;
        EngineHost.Step(0.1f);
        Assert.Equal("111", shown());
    }

    [Fact]
    public void NoiseTextureHasTheAskedSizeAndPerlinValues()
    {
        var color = new Color(1, 0.5f, 0, 1);
        var tex = (Texture2D)NoiseController.generatePerlineNoise(8, 4, 10, new Vector2(0.3f, 0.7f), color);
        Assert.Equal(8, tex.width);
        Assert.Equal(4, tex.height);
        // The pixel at (5, 2) samples noise at 5/4*10+0.3 = 12.8 and 2/4*10+0.7 = 5.7, dividing
        // both coordinates by the height of 4, and scales the color by it.
        Assert.Equal(color * Mathf.PerlinNoise(5 / 4f * 10 + 0.3f, 2 / 4f * 10 + 0.7f), tex.GetPixel(5, 2));
        // More than ten distinct red values show the texture is not a flat fill.
        Assert.True(tex.GetPixels().Select(c => c.r).Distinct().Count() > 10);
        Assert.All(tex.GetPixels(), c => Assert.InRange(c.r, 0, 1));
    }

    [Fact]
    public void CloudIsPlacedByUiAndByWorldPositionAndShowsItsMessage()
    {
        // The main camera sits at x 10, so world positions are read relative to it.
        var main = Make<Camera>("main", 10);
        main.orthographic = true;
        main.tag = "MainCamera";
        var ui = Make<Camera>("ui");
        ui.orthographic = true;
        ui.orthographicSize = 1;
        ui.gameObject.AddComponent<UICamera>();
        var root = Make<UIRoot>("root");
        var factory = Make<MessageCloudFactory>("factory");
        factory._messageCloudPrefab = BattlePrefabs.MessageCloud();

        MessageCloud cloud = factory.CreateMessageCloud();
        Assert.Same(root.transform, cloud.transform.parent);
        // With true, the position is used as given on the UI side.
        cloud.SetPosition(new Vector3(3, 4, 2), true);
        Assert.Equal(new Vector3(3, 4, 2), cloud._movable.position);
        cloud.SetPosition(new Vector3(15, 2.5f, 0), false);
        Vector3 p = cloud._movable.position;
        // With false, the world point is mapped through the main camera into the UI camera of size
        // 1: the offset of 5 and 2.5 from a camera of the default size 5 gives 1 and 0.5.
        Assert.Equal(new[] { 1, 0.5, 2 }, Round(p.x, p.y, p.z));

        cloud.Show("Hi");
        // Show puts the message in the label and turns on the cloud's animation.
        Assert.Equal("Hi", cloud._label.text);
        Assert.True(cloud._anim.enabled);
    }

    [Fact]
    public void FingerTapsAndDragsOnUnscaledTime()
    {
        GameObject prefab = BattlePrefabs.Finger().gameObject;
        // FingerController is added to the prefab and src is set before instantiating, so every
        // copy starts at src.
        prefab.AddComponent<FingerController>();
        Transform src = At("src", 1), dst = At("dst", 5);
        Kit.Set(prefab.GetComponent<FingerController>(), "src", src);
        GameObject tap = UnityEngine.Object.Instantiate(prefab);
        Assert.Equal(1, tap.transform.position.x);
        // Without dst the copy is a tap: it stays at src and sets show1.
        Assert.True(tap.GetComponent<Animator>().GetBool("show1"));

        // The time scale is zero, so the drag below can only move on unscaled time.
        Time.timeScale = 0;
        Kit.Set(prefab.GetComponent<FingerController>(), "dst", dst);
        GameObject drag = UnityEngine.Object.Instantiate(prefab);
        Animator animator = drag.GetComponent<Animator>();
        EngineHost.Step(0.1f);
        Assert.Equal(1, drag.transform.position.x);
        Assert.True(animator.GetBool("touchDown"));
        // Sixteen more frames of 0.1 s bring the finger to dst at x 5 and release the touch.
        for (int i = 0; i < 16; i++) EngineHost.Step(0.1f);
        Assert.Equal(5, drag.transform.position.x, 3);
        Assert.True(animator.GetBool("touchUp"));
        drag.SetActive(false);
        // Deactivating the finger sets the hide parameter.
        Assert.True(animator.GetBool("hide"));
    }

    [Fact]
    public void ButtonAnimatorFollowsStateAndSoundEventsAreSent()
    {
        // Declares the two bool parameters the controller writes.
        Animator animator = Kit.Declare(Make<Animator>("btn"), "isReady", "isPress");
        var button = animator.gameObject.AddComponent<NGUIButtonAnimatorController>();
        button.isReady = true;
        button.onPressDown();
        Assert.True(animator.GetBool("isReady") && animator.GetBool("isPress"));
        button.onPressUp();
        Assert.False(animator.GetBool("isPress"));

        MasterAudio.FiredEvents.Clear();
        // defEventName is what SendEvent fires when it is called with no name.
        var sender = Kit.Set(Make<CustomSoundEventSender>("snd"), "defEventName", "Click");
        sender.SendEvent();
        sender.SendEvent("Boom");
        Assert.Equal(new[] { "Click", "Boom" }, MasterAudio.FiredEvents);
    }

    #endregion
}
