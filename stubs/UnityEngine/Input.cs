// Stands in for UnityEngine.Input, Touch and TouchPhase: values are fed by host/ or tests; the mouse messages
// Unity sends to the 2D collider under the mouse (OnMouseDown/Up/Enter/Exit) go out at the start of each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }

        // stand-in only
        public Touch(int fingerId, TouchPhase phase, Vector2 position) : this()
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
        }
    }

    public static class Input
    {
        class ButtonState
        {
            public bool held, pendingDown;
            public int downFrame = -1;
        }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        static Touch[] currentTouches = new Touch[0];
        static bool mouseHeld, mouseWasHeld;
        static GameObject mouseDownOn, mouseOver;

        public static Vector3 mousePosition { get; set; } // setter: stand-in only

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            ButtonState s;
            return buttons.TryGetValue(buttonName, out s) && s.held;
        }

        public static bool GetButtonDown(string buttonName)
        {
            ButtonState s;
            return buttons.TryGetValue(buttonName, out s) && s.downFrame == Time.frameCount;
        }

        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }

        #region stand-in only: input feeding
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>GetButtonDown is true on the next frame stepped after the button goes down.</summary>
        public static void SetButton(string buttonName, bool down)
        {
            ButtonState s;
            if (!buttons.TryGetValue(buttonName, out s)) buttons[buttonName] = s = new ButtonState();
            if (s.held == down) return;
            s.held = down;
            if (down) s.pendingDown = true;
        }

        public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

        /// <summary>Holds or releases the left mouse button.</summary>
        public static void SetMouseButton(bool down) { mouseHeld = down; }

        internal static void BeginFrame()
        {
            foreach (ButtonState s in buttons.Values)
            {
                if (s.pendingDown) s.downFrame = Time.frameCount;
                s.pendingDown = false;
            }
            SendMouseEvents();
        }

        /// <summary>
        /// As Unity before Update: OnMouseDown to the object whose active 2D collider is under the mouse (nearest the
        /// orthographic main camera) when the button goes down, OnMouseUp to that object when it is released, wherever
        /// the mouse is; OnMouseExit and OnMouseEnter when the object under the mouse changes.
        /// </summary>
        static void SendMouseEvents()
        {
            Camera camera = Camera.main;
            Collider2D hit = camera == null ? null : Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && c.OverlapPoint(camera.ScreenToWorldPoint(mousePosition))).OrderBy(c => c.transform.position.z).FirstOrDefault();
            GameObject over = hit != null ? hit.gameObject : null;
            if (mouseHeld && !mouseWasHeld && over != null) Send(mouseDownOn = over, "OnMouseDown");
            if (!mouseHeld)
            {
                Send(mouseDownOn, "OnMouseUp");
                mouseDownOn = null;
            }
            if (over != mouseOver)
            {
                Send(mouseOver, "OnMouseExit");
                Send(over, "OnMouseEnter");
            }
            mouseOver = over;
            mouseWasHeld = mouseHeld;
        }

        static void Send(GameObject go, string message)
        {
            if (go != null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
            mouseHeld = mouseWasHeld = false;
            mouseDownOn = mouseOver = null;
        }
        #endregion
    }
}
