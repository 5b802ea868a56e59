// The host's part: the player's input and the screen as text (what Unity's input system and
// renderer would do).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Runs one command line against the running game and returns its output, ending with "ok" or "error: ...".
    /// Input actions run one frame afterwards.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Every step the host runs is given this length, so 30 frames make one second of simulated
        /// time, and wait counts in steps of this size.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// Returned as is by help; it lists the words Execute's switch accepts, so a new case there
        /// belongs here too.
        /// </summary>
        public const string Help =
            "click <name>                   NGUI click on the first active object named so (Parent/Child accepted)\n" +
            "press <name> | release <name>  NGUI press down / up\n" +
            "drag <item> <target>           drop a drag-and-drop item on a target\n" +
            "touch <x> <y> [began|moved|ended] | touch end   one touch (held until ended)\n" +
            "mouse <x> <y> [down|up]        move the mouse, hold / release its button\n" +
            "key <button> <0|1>             hold / release an input button\n" +
            "axis <name> <value>            set an input axis\n" +
            "wait <seconds>                 run frames (1/30 s) until that much real time passed\n" +
            "frames <n>                     run n frames\n" +
            "show                           the screen: active objects with labels, toggles, bars, buttons, texts, units,\n" +
            "                               a lesson's highlight and finger, the helper's arrow, buffs, hit marks,\n" +
            "                               resources; GUI texts\n" +
            "gui <text>                     press an OnGUI button by its text\n" +
            "scene                          current scene name\n" +
            "help | quit";

        /// <summary>
        /// Invariant culture makes numbers parse and print with a dot on any machine locale: "0.5"
        /// reads as one half even where the comma is the decimal separator.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// The single simulated finger keeps its position and hold state between commands: a touch
        /// begun in one command stays held until "touch end" or an ended phase.
        /// </summary>
        private static Vector2 touchPos;
        private static bool touchHeld;

        /// <summary>
        /// Only quit sets this, and nothing here clears it.
        /// </summary>
        public static bool QuitAsked { get; private set; }

        public static string Run(string line)
        {
            // Splitting on runs of spaces and tabs with empty entries dropped turns "  click
            // Play " into the words click and Play. A blank line yields no words and returns ok
            // without running a frame.
            var words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "ok";
            try
            {
                // Only the command word is lower-cased, so object and button names keep their
                // case. The trimmed line goes along for gui, which needs the raw text.
                var output = Execute(words[0].ToLowerInvariant(), words.Skip(1).ToArray(), line.Trim());
                // Commands that only act return null and print just ok. Output such as show's dump
                // comes first, with ok on its own last line.
                return string.IsNullOrEmpty(output) ? "ok" : output + "\nok";
            }
            catch (CommandException e)
            {
                // Usage errors carry a message meant for the player, so only that message is
                // printed, e.g. "error: missing argument 1".
                return "error: " + e.Message;
            }
            catch (Exception e)
            {
                // Anything else thrown while frames run is reported with its type name, e.g.
                // "error: NullReferenceException: ...", and later commands still run.
                return "error: " + e.GetType().Name + ": " + e.Message;
            }
        }

        private static string Execute(string cmd, string[] a, string line)
        {
            // Each input command sets its input first and then steps one frame so the game reads
            // it. Show, scene and help only report and run no frame.
            switch (cmd)
            {
                case "click":
                    // Reachable rejects a name before any click is sent if the object is missing,
                    // faded, inactive or outside the open popup.
                    NGUIHost.Click(Reachable(Arg(a, 0)));
                    return Frames(1);
                case "press":
                    NGUIHost.Press(Reachable(Arg(a, 0)), true);
                    return Frames(1);
                case "release":
                    NGUIHost.Press(Reachable(Arg(a, 0)), false);
                    return Frames(1);
                case "drag":
                    // Both the item and the target must be reachable. A false from Drag becomes an
                    // error naming the item as typed.
                    if (!NGUIHost.Drag(Reachable(Arg(a, 0)), Reachable(Arg(a, 1))))
                        throw new CommandException(a[0] + " can not be dragged");
                    return Frames(1);
                case "touch":
                    return Touch(a);
                case "mouse":
                    // The button word is checked before the mouse moves, so a bad word changes
                    // nothing. With only two arguments the position changes and the button keeps
                    // its state.
                    if (a.Length > 2 && a[2] != "down" && a[2] != "up")
                        throw new CommandException("mouse button is down or up");
                    Input.mousePosition = new Vector3(Num(a, 0), Num(a, 1), 0);
                    if (a.Length > 2)
                        Input.SetMouseButton(a[2] == "down");
                    return Frames(1);
                case "key":
                    // Any non-zero number holds the button: "key Fire 2" holds it and "key Fire 0"
                    // releases it.
                    Input.SetButton(Arg(a, 0), Num(a, 1) != 0);
                    return Frames(1);
                case "axis":
                    Input.SetAxis(Arg(a, 0), Num(a, 1));
                    return Frames(1);
                case "wait":
                    return Wait(Num(a, 0));
                case "frames":
                    // The count is truncated toward zero: "frames 2.9" runs 2 frames, and a
                    // negative count runs none.
                    return Frames((int)Num(a, 0));
                case "show":
                    return Show();
                case "gui":
                    // The text comes from the raw line rather than the split words, so a button
                    // text with several words stays whole. GUI is drawn again before the frame
                    // step.
                    EngineHost.ClickGUI(line.Substring(line.IndexOf(' ') + 1).Trim());
                    EngineHost.DrawGUI();
                    return Frames(1);
                case "scene":
                    return EngineHost.CurrentScene;
                case "help":
                    return Help;
                case "quit":
                    QuitAsked = true;
                    return null;
                default:
                    // The lower-cased word is echoed back, e.g. "error: unknown command clik (try
                    // help)".
                    throw new CommandException("unknown command " + cmd + " (try help)");
            }
        }

        #region Arguments

        private static string Arg(string[] a, int i)
        {
            // Positions are reported one-based, so a click without a name reads "missing argument
            // 1".
            if (i >= a.Length)
                throw new CommandException("missing argument " + (i + 1));
            return a[i];
        }

        private static float Num(string[] a, int i)
        {
            float value;
            // Forms such as "-1.5" and "2e3" are accepted. "1,5" fails and is reported with the
            // text as typed.
            if (!float.TryParse(Arg(a, i), NumberStyles.Float, Inv, out value))
                throw new CommandException("not a number: " + a[i]);
            return value;
        }

        #endregion

        #region Frames and input

        private static string Frames(int n)
        {
            // Stops early once the engine asks to quit, so a long frames or wait count does not
            // keep stepping after that.
            for (var i = 0; i < n && !EngineHost.QuitRequested; i++)
                EngineHost.Step(FrameTime);
            return null;
        }

        private static string Wait(float seconds)
        {
            // The half-frame margin ends the loop at the step nearest the target instead of one
            // step late when summed frame times fall just short. If each step advances real time
            // by one frame, wait 1 stops after 30 frames, and wait 0 or wait 0.01 (under half a
            // frame) runs none.
            var end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end && !EngineHost.QuitRequested)
                EngineHost.Step(FrameTime);
            return null;
        }

        /// <summary>
        /// One finger: began and moved frames are followed by a held (stationary) touch until ended.
        /// </summary>
        private static string Touch(string[] a)
        {
            // Only a lone "end" releases. "touch end 5" goes on to read end as a coordinate and
            // fails as not a number.
            if (a.Length == 1 && a[0] == "end")
            {
                // An Ended touch is sent only while a finger is down. Otherwise the frame runs
                // with the touches already set, which are none after an earlier release or ended
                // phase.
                if (touchHeld)
                    Input.SetTouches(new Touch(0, TouchPhase.Ended, touchPos));
                Frames(1);
                touchHeld = false;
                Input.SetTouches();
                return null;
            }
            // With just x and y the phase is began. A third word must name one of the three
            // phases, and it is checked before anything changes.
            var phase = TouchPhase.Began;
            if (a.Length > 2)
            {
                switch (a[2])
                {
                    case "began": phase = TouchPhase.Began; break;
                    case "moved": phase = TouchPhase.Moved; break;
                    case "ended": phase = TouchPhase.Ended; break;
                    default: throw new CommandException("touch phase is began, moved or ended");
                }
            }
            touchPos = new Vector2(Num(a, 0), Num(a, 1));
            // The mouse follows the finger, so code reading the mouse position sees the same
            // point.
            Input.mousePosition = new Vector3(touchPos.x, touchPos.y, 0);
            Input.SetTouches(new Touch(0, phase, touchPos));
            Frames(1);
            // Began and moved leave the finger down as a stationary touch for every following
            // frame: "touch 100 200" then "frames 10" holds still at 100 200. Ended lifts the
            // finger after its one frame.
            touchHeld = phase != TouchPhase.Ended;
            if (touchHeld)
                Input.SetTouches(new Touch(0, TouchPhase.Stationary, touchPos));
            else
                Input.SetTouches();
            return null;
        }

        #endregion

        #region Finding objects

        /// <summary>
        /// The first active object with that name, breadth-first over the scene roots;
        /// "A/B" asks for a B whose parent is named A. Null when there is none.
        /// </summary>
        public static GameObject Find(string path)
        {
            // "Menu/Play" splits into Menu and Play. An object matches when it is named Play and
            // its immediate parent is named Menu, whatever lies above Menu.
            var parts = path.Split('/');
            // The walk is lazy and breadth-first, so the shallowest match wins and the search
            // stops there.
            return ActiveObjects().FirstOrDefault(go => go.name == parts[parts.Length - 1] && ParentsMatch(go.transform, parts));
        }

        private static GameObject Require(string path)
        {
            var go = Find(path);
            // Null means no shown object matched, so missing, inactive and faded-out objects all
            // end here.
            if (go == null)
                throw new CommandException("no active object " + path);
            return go;
        }

        /// <summary>
        /// While a popup is open, NGUI takes taps only inside the topmost one (the one PopupManager has not paused).
        /// </summary>
        private static GameObject Reachable(string path)
        {
            var go = Require(path);
            // Of the popups found, the last one that is not paused counts as the open one. When no
            // popup is unpaused, every found object is reachable.
            var top = UnityEngine.Object.FindObjectsOfType<Popup>().LastOrDefault(p => !p.IsPaused);
            // GetComponentsInChildren includes the popup's own transform and its active
            // descendants, so the popup object itself or anything under it passes.
            if (top != null && !top.GetComponentsInChildren<Transform>().Contains(go.transform))
                throw new CommandException(path + " is behind a popup");
            return go;
        }

        private static bool ParentsMatch(Transform t, string[] parts)
        {
            // Walks up one parent per leading part, from the second-to-last part back to the
            // first. A single-part name skips the loop and matches on name alone.
            for (var i = parts.Length - 2; i >= 0; i--)
            {
                t = t.parent;
                // Running out of parents before the parts run out fails the match, e.g. "A/B/C"
                // against a C whose parent B is a scene root.
                if (t == null || t.name != parts[i])
                    return false;
            }
            return true;
        }

        /// <summary>Active, visible objects, breadth-first.</summary>
        private static IEnumerable<GameObject> ActiveObjects()
        {
            // Only shown roots start the walk, and a child is queued only when shown, so
            // everything under an inactive or faded-out object is skipped with it.
            var queue = new Queue<GameObject>(EngineHost.SceneRoots().Where(Shown));
            while (queue.Count > 0)
            {
                var go = queue.Dequeue();
                // Yielded before its children are queued, so a caller that stops at the first
                // match walks no further.
                yield return go;
                foreach (Transform child in go.transform)
                {
                    if (Shown(child.gameObject))
                        queue.Enqueue(child.gameObject);
                }
            }
        }

        private static bool Shown(GameObject go)
        {
            // activeSelf is enough here because every parent was already checked on the way down.
            return go != null && go.activeSelf && !Transparent(go);
        }

        /// <summary>
        /// Faded out by its alpha tween: NGUI neither draws nor hits a fully transparent widget.
        /// </summary>
        private static bool Transparent(GameObject go)
        {
            var fade = go.GetComponent<TweenAlpha>();
            // Alpha below 0.01 counts as gone. A widget without a TweenAlpha never counts as
            // transparent, whatever its colour.
            return fade != null && fade.value < 0.01f;
        }

        #endregion

        #region Show

        private static string Show()
        {
            // GUI is drawn first so the GUI texts listed at the end are current.
            EngineHost.DrawGUI();
            var sb = new StringBuilder();
            // Header example: "scene Lobby  timeScale 0  time 12.40  realTime 30.07". timeScale
            // prints at most two decimals, so a paused game shows 0.
            sb.AppendFormat(Inv, "scene {0}  timeScale {1:0.##}  time {2:0.00}  realTime {3:0.00}",
                EngineHost.CurrentScene, Time.timeScale, Time.time, Time.unscaledTime);
            foreach (var root in EngineHost.SceneRoots())
            {
                // Roots are filtered on activeSelf only, not on fading, so a faded root still
                // prints as a hidden line.
                if (root != null && root.activeSelf)
                    ShowObject(sb, root, 0);
            }
            foreach (var text in EngineHost.GUITexts)
                sb.Append("\nGUI: ").Append(text);
            return sb.ToString();
        }

        /// <summary>
        /// One line an object, children indented; only objects the player sees something of (a label, toggle,
        /// bar, button, text or unit, on it or below it). An object whose children are all leaves (a button with
        /// its label and toggles, a row of buttons) gets them on its own line in braces. A faded-out object shows as "(hidden)".
        /// </summary>
        private static void ShowObject(StringBuilder sb, GameObject go, int depth)
        {
            // Subtrees with nothing visible print nothing, which keeps empty containers and bare
            // transforms out of the dump.
            if (!HasContent(go))
                return;
            sb.Append('\n').Append(' ', depth * 2).Append(Line(go));
            // A faded-out object prints its name and none of its children, as Find also skips
            // everything under it.
            if (Transparent(go))
                return;
            var children = Children(go).Where(HasContent).ToList();
            // Braces are used when no content child has content children of its own. A button with
            // one label child prints "PlayBtn [button] { Label [label "Play"]; }". A single deeper
            // child sends every child back to indented lines.
            if (children.Count > 0 && children.All(c => Children(c).Count(HasContent) == 0))
            {
                sb.Append(" {");
                foreach (var child in children)
                    sb.Append(' ').Append(Line(child)).Append(';');
                sb.Append(" }");
                return;
            }
            foreach (var child in children)
                ShowObject(sb, child, depth + 1);
        }

        private static bool HasContent(GameObject go)
        {
            // True when the object shows something or any active descendant does, so one deep
            // label keeps all its ancestors in the dump.
            return Describe(go).Length > 0 || Children(go).Any(HasContent);
        }

        private static string Line(GameObject go)
        {
            // A faded object's components are not described; its line is only the name and
            // "(hidden)".
            return go.name + (Transparent(go) ? " (hidden)" : Describe(go));
        }

        private static List<GameObject> Children(GameObject go)
        {
            var list = new List<GameObject>();
            foreach (Transform child in go.transform)
            {
                // Only activeSelf is checked, not fading, so faded children are still listed, as
                // hidden lines.
                if (child.gameObject.activeSelf)
                    list.Add(child.gameObject);
            }
            return list;
        }

        /// <summary>What the player sees of an object's components.</summary>
        private static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            // Components are visited in their order on the object, and each adds at most one
            // bracket. An object with a label and a button prints both, in that order.
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is UILabel)
                    sb.AppendFormat(" [label \"{0}\"]", ((UILabel)c).text);
                else if (c is UIToggle)
                    sb.AppendFormat(" [toggle {0}]", ((UIToggle)c).value ? "on" : "off");
                else if (c is UIProgressBar)
                    sb.AppendFormat(Inv, " [bar {0:0.00}]", ((UIProgressBar)c).value);
                else if (c is UIButton)
                    sb.Append(((UIButton)c).isEnabled ? " [button]" : " [button disabled]");
                else if (c is TextMesh)
                    sb.AppendFormat(" [text \"{0}\"]", ((TextMesh)c).text);
                else if (c is Unit)
                    sb.Append(DescribeUnit((Unit)c));
                else if (c is Folower && c.transform.localScale.x > 0 && c.transform.parent.GetComponent<Animator>().GetBool("show"))
                {
                    // The highlight counts only while its scale is positive and the parent's
                    // Animator has show set. Its target comes from a private field; a null target
                    // prints an empty name.
                    var target = Private<Transform>(c, "target");
                    sb.AppendFormat(" [highlight on {0} at {1}]", target != null ? target.name : "", OnScreen(c.transform.position));
                }
                else if (c is FingerStates && ((FingerStates)c).Shown)
                {
                    var finger = c.GetComponent<Finger>();
                    // A dragging finger prints both ends, read from the Finger's private fields. A
                    // tapping one prints where the finger object stands. Both are given in screen
                    // pixels.
                    sb.Append(((FingerStates)c).drag
                        ? " [finger drags from " + OnScreen(Private<Vector3>(finger, "fingerSrc")) + " to " + OnScreen(Private<Vector3>(finger, "fingerDst")) + "]"
                        : " [finger taps at " + OnScreen(c.transform.position) + "]");
                }
                else if (c is HelperControlPanelView)
                {
                    var view = (HelperControlPanelView)c;
                    // The arrow's button is found by comparing each unit button's position plus
                    // the view's shift with the arrow's position; Unity's Vector3 == tolerates
                    // tiny float differences. With no match the arrow prints without "on".
                    var on = view.helperControlPanel.playerLvlLayout.unitCreatorBtn.FirstOrDefault(b => b.transform.position + view.arrowPosShift == view.arrow.position);
                    sb.AppendFormat(" [arrow{0} at {1}]", on != null ? " on " + on.name : "", OnScreen(view.arrow.position));
                }
                else if (c is ResourceFactory)
                    sb.AppendFormat(Inv, " [resources {0:0}/{1}]", ((ResourceFactory)c).Value, ((ResourceFactory)c).ResourceLimit);
                else if (c is Buff)
                    sb.AppendFormat(Inv, " [buff at {0:0.0#}]", c.transform.localPosition.x);
                else if (c is HitOnUnitView)
                    sb.AppendFormat(Inv, " [hit mark at ({0:0.0}, {1:0.0})]", c.transform.position.x, c.transform.position.y);
            }
            return sb.ToString();
        }

        /// <summary>The screen point (as touch takes it) of a point on the UI.</summary>
        private static string OnScreen(Vector3 uiPoint)
        {
            // Converts through NGUI's UI camera into screen pixels rounded to whole numbers, the
            // space touch and mouse take. A printed "finger taps at 512 300" can be replayed as
            // "touch 512 300".
            var p = UICamera.mainCamera.WorldToScreenPoint(uiPoint);
            return string.Format(Inv, "{0:0} {1:0}", p.x, p.y);
        }

        private static T Private<T>(object target, string field)
        {
            // Looks up a non-public instance field by name on the object's runtime type, so a
            // private field declared on a base class is not found this way. A missing field or a
            // wrong T throws, and Run reports that as an error line.
            return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Kind, side, health and place of a unit.</summary>
        private static string DescribeUnit(Unit unit)
        {
            var pos = unit.transform.position;
            var baseUnit = unit as BaseUnit;
            // Example: " [BaseUnit base group 2 health 850/1000 at (6.0, 0.0) highlighted]". The
            // view type is blank when the unit has no model, and highlighted appears only on a
            // base unit whose IsAccent is set.
            return string.Format(Inv, " [{0} {1} group {2} health {3}/{4} at ({5:0.0}, {6:0.0}){7}]", unit.GetType().Name,
                unit.unitModel != null ? unit.unitModel.unitViewType : "", unit.groupId, unit.health, unit.startHealth, pos.x, pos.y,
                baseUnit != null && baseUnit.IsAccent ? " highlighted" : "");
        }

        #endregion

        /// <summary>
        /// Marks usage errors whose message alone is shown. Failures from the game are printed by
        /// Run with their type name.
        /// </summary>
        private class CommandException : Exception
        {
            public CommandException(string message) : base(message)
            {
            }
        }
    }
}
