/*
 * The typed commands that stand in for the touch screen and the device keys, one a line:
 *   wait S            run S seconds of frames
 *   tap X Y           a touch down and up at screen pixel (X, Y), origin bottom left
 *   down X Y / move X Y / up     a touch held, moved, lifted
 *   tapon NAME        a tap where the named object is on screen
 *   click NAME        a tap on the named UI button
 *   drag NAME TARGET  a touch dragging the named UI object onto another
 *   tilt X Y Z        the device's tilt from now on (Input.acceleration, in g; flat is 0 0 -1)
 *   back              the device back key
 *   pause / resume    the app goes to the background and comes back
 *   screen            what a player would see: loaded scene groups, the creature where it is in the
 *                     level, the texts, art (UI images, and world sprites with where they are),
 *                     bars (how full) and buttons on screen (a button that cannot be pressed is
 *                     marked off)
 *   quit              quits the game
 * A touch that begins on a UI object taking pointer input (under a pointer handler, such as a
 * button or a card, or in an open popup) goes to the front-most such object alone, as the UI's
 * pointer events; any other touch is the game's (Input and the TouchScript gestures).
 * Each command runs the frames it needs; the run stops at the end of input or when the game quits.
 * A line that is no command, or has the wrong arguments, prints `bad command: ...`; a name no
 * active object has prints `no active object named ...`.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public class Host
    {
        const float FrameTime = 1f / 60f;
        readonly TextReader input;
        Vector2 pointer;
        bool held;
        /// <summary>The touch the UI took, while it is held.</summary>
        PointerEventData uiTouch;

        public Host(TextReader input) { this.input = input; }

        public void Run()
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
        }

        void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
        }

        /// <summary>Each command with the count of its arguments.</summary>
        static readonly (string name, int arguments)[] Commands =
        {
            ("wait", 1), ("tap", 2), ("down", 2), ("move", 2), ("up", 0), ("tapon", 1), ("click", 1), ("drag", 2),
            ("tilt", 3), ("back", 0), ("pause", 0), ("resume", 0), ("screen", 0), ("quit", 0),
        };

        /// <summary>A number in the invariant culture, or NaN.</summary>
        static float Number(string s)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN;
        }

        void Execute(string[] c)
        {
            bool named = c[0] == "tapon" || c[0] == "click" || c[0] == "drag";
            float[] n = named ? null : c.Skip(1).Select(Number).ToArray();
            if (!Commands.Contains((c[0], c.Length - 1)) || !named && n.Any(float.IsNaN))
            {
                Console.WriteLine("bad command: " + string.Join(" ", c));
                return;
            }
            switch (c[0])
            {
                case "wait": Frames(Mathf.RoundToInt(n[0] / FrameTime)); break;
                case "tap": Touch(new Vector2(n[0], n[1])); break;
                case "down":
                case "move": Pointer(new Vector2(n[0], n[1]), true); break;
                case "up": Pointer(pointer, false); break;
                case "tapon":
                case "click":
                    GameObject target = Find(c[1]);
                    if (target != null) Touch(ScreenPosition(target));
                    break;
                case "drag":
                    GameObject source = Find(c[1]), onto = Find(c[2]);
                    if (source != null && onto != null) Drag(source, onto);
                    break;
                case "tilt": Engine.SetAcceleration(new Vector3(n[0], n[1], n[2])); Frames(1); break;
                case "back": Engine.TapKey(KeyCode.Escape); Frames(1); break;
                case "pause": Engine.SetApplicationPaused(true); Frames(1); break;
                case "resume": Engine.SetApplicationPaused(false); Frames(1); break;
                case "screen": PrintScreen(); break;
                case "quit": Application.Quit(); break;
            }
        }

        /// <summary>
        /// The finger at the position, held or lifted. A touch that begins on a UI object taking
        /// pointer input goes to it alone, as the UI's pointer events; any other touch is the game's
        /// (Input and the gestures).
        /// </summary>
        void Pointer(Vector2 position, bool pressed)
        {
            if (pressed && !held)
            {
                GameObject ui = UiAt(position);
                uiTouch = ui != null ? EventSystemHost.Down(ui, position) : null;
            }
            else if (uiTouch != null && pressed) EventSystemHost.Move(uiTouch, position);
            else if (uiTouch != null) EventSystemHost.Up(uiTouch, position);
            if (uiTouch == null) Engine.SetPointer(position, pressed);
            if (!pressed) uiTouch = null;
            held = pressed;
            pointer = position;
            Frames(1);
        }

        /// <summary>A new touch down for one frame, then up (a finger still held is lifted first).</summary>
        void Touch(Vector2 position)
        {
            if (held) Pointer(pointer, false);
            Pointer(position, true);
            Pointer(position, false);
        }

        /// <summary>The finger follows the target, which may move (a button sliding in) while it goes.</summary>
        void Drag(GameObject source, GameObject target)
        {
            Vector2 from = ScreenPosition(source), to = from;
            if (held) Pointer(pointer, false);
            Pointer(from, true);
            const int steps = 20;
            for (int i = 1; i <= steps; i++)
            {
                to = Vector2.Lerp(from, ScreenPosition(target), (float)i / steps);
                Pointer(to, true);
            }
            Pointer(to, false);
        }

        /// <summary>
        /// The UI object a touch at the screen point goes to: the front-most active graphic there that
        /// takes pointer input, being under a pointer handler (a button, a card) or in an open popup;
        /// null when there is none. Canvases at the root lie over the cameras' canvases, and later
        /// siblings over earlier ones.
        /// </summary>
        static GameObject UiAt(Vector2 point)
        {
            GameObject front = null;
            foreach (Transform root in Engine.AllObjects.Where(g => g.transform.parent == null)
                .Select(g => g.transform).OrderBy(t => t.GetComponent<Canvas>() != null))
                foreach (Graphic graphic in root.GetComponentsInChildren<Graphic>())
                {
                    if (!graphic.isActiveAndEnabled || !TakesPointer(graphic.gameObject)) continue;
                    var corners = new Vector3[4];
                    graphic.Rect().GetWorldCorners(corners);
                    Vector2 a = ToScreen(graphic.gameObject, corners[0]), b = ToScreen(graphic.gameObject, corners[2]);
                    if (point.x >= Mathf.Min(a.x, b.x) && point.x <= Mathf.Max(a.x, b.x) && point.y >= Mathf.Min(a.y, b.y) && point.y <= Mathf.Max(a.y, b.y))
                        front = graphic.gameObject;
                }
            return front;
        }

        static bool TakesPointer(GameObject go)
        {
            return ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) != null || ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) != null
                || ExecuteEvents.GetEventHandler<IDragHandler>(go) != null || go.GetComponentInParent<PopupManager>() != null;
        }

        /// <summary>An active object of that name: the player cannot touch what is not there.</summary>
        static GameObject Find(string name)
        {
            GameObject found = Engine.AllObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            if (found == null) Console.WriteLine("no active object named " + name);
            return found;
        }

        /// <summary>Where an object is on the screen: a UI rect's centre, or a world object's position.</summary>
        public static Vector2 ScreenPosition(GameObject go)
        {
            Vector3 world = go.transform.position;
            if (go.transform is RectTransform rt)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                world = (corners[0] + corners[2]) / 2;
            }
            return ToScreen(go, world);
        }

        /// <summary>
        /// A world point of the object on the screen. A canvas at the root of the hierarchy is drawn
        /// over the screen (its world units are pixels); any other is seen through the camera above
        /// it, or the main camera.
        /// </summary>
        static Vector2 ToScreen(GameObject go, Vector3 world)
        {
            Canvas canvas = go.GetComponentsInParent<Canvas>().LastOrDefault();
            if (canvas != null && canvas.transform.parent == null) return world;
            Camera camera = canvas != null ? canvas.GetComponentInParent<Camera>() ?? Camera.main : Camera.main;
            return camera == null ? (Vector2)world : (Vector2)camera.WorldToScreenPoint(world);
        }

        /// <summary>Active, enabled, not scaled to nothing, and on the screen.</summary>
        static bool Visible(Component c)
        {
            Vector3 scale = c.transform.lossyScale;
            bool enabled = c is Renderer renderer ? renderer.enabled : ((Behaviour)c).enabled;
            if (!c.gameObject.activeInHierarchy || !enabled || scale.x == 0 || scale.y == 0) return false;
            Vector2 p = ScreenPosition(c.gameObject);
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        static void PrintScreen()
        {
            Console.WriteLine("scene groups: " + string.Join(", ", Engine.LoadedScenes.Select(s => s.name).Where(n => n != "Untitled")));
            foreach (CreatureController creature in UnityEngine.Object.FindObjectsOfType<CreatureController>())
                if (creature.CreatureData != null && creature.PositionToFollow is Vector2 at)
                    Console.WriteLine(FormattableString.Invariant($"creature {creature.CreatureData.Id} at ({at.x:F1}, {at.y:F1})"));
            foreach (GameObject go in Engine.AllObjects)
            {
                foreach (Text text in go.GetComponents<Text>())
                    if (Visible(text) && text.color.a > 0 && !string.IsNullOrEmpty(text.text))
                        Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / "));
                foreach (Image image in go.GetComponents<Image>())
                    if (Visible(image) && Build.ContentArt.Contains(image.sprite))
                        Console.WriteLine("image " + go.name + ": " + image.sprite.name);
                foreach (SpriteRenderer sprite in go.GetComponents<SpriteRenderer>())
                    if (Visible(sprite) && Build.ContentArt.Contains(sprite.sprite))
                        Console.WriteLine(FormattableString.Invariant($"sprite {go.name}: {sprite.sprite.name} at ({go.transform.position.x:F1}, {go.transform.position.y:F1})"));
                foreach (Slider slider in go.GetComponents<Slider>())
                    if (Visible(slider) && slider.maxValue > slider.minValue)
                        Console.WriteLine("bar " + go.name + ": " + (100 * (slider.value - slider.minValue) / (slider.maxValue - slider.minValue)).ToString("0.0", CultureInfo.InvariantCulture) + "%");
                foreach (Button button in go.GetComponents<Button>())
                {
                    Image image = go.GetComponent<Image>();
                    if (Visible(button) && (image == null || image.enabled))
                        Console.WriteLine("button " + go.name + (button.interactable ? "" : " (off)"));
                }
            }
        }
    }
}
