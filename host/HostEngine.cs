/*
 * Runs the game without the engine from an input script of touch gestures. Run parses the whole
 * script first, then sets up screen, time, save, resources and seed, builds the scene with Awake
 * held back, wakes and starts it, and executes each command. A command becomes a list of per-frame
 * touch arrays played through RunFrame, followed by idle frames. Each frame advances Time and
 * calls Start, Update, coroutines, LateUpdate, camera OnPostRender and OnGUI in that order. A quit
 * request, checked at the end of each frame, stops further frames and commands, and
 * OnApplicationQuit goes out once the commands end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Plays Unity's part for the game: builds the scene objects, sends Awake and Start, then runs
    /// frames at a fixed step (Update, coroutines, camera OnPostRender, OnGUI) while feeding the
    /// touches of an input script.
    /// </summary>
    public class HostEngine
    {
        /// <summary>
        /// One frame is a thirtieth of a second, so FramesFor turns 0.5 s into 15 frames and 1 s
        /// into 30.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        // Gesture shapes, in frames
        private const int DRAG_FRAMES = 10;
        private const int PINCH_FRAMES = 10;
        /// <summary>
        /// Idle frames between the two taps of a doubletap.
        /// </summary>
        private const int DOUBLE_TAP_GAP_FRAMES = 2;
        /// <summary>
        /// Pixel distance between the two pinch fingers at the start; a factor of 2 ends them 400
        /// apart.
        /// </summary>
        private const float PINCH_START_DISTANCE = 200f;

        /// <summary>
        /// Copied to Screen in Setup; PrintScreen also uses the height to flip y.
        /// </summary>
        public int Width = 1280;
        public int Height = 720;
        /// <summary>Save folder; null: GAME_SAVE_DIR or ./save (the stand-in's default).</summary>
        public string SaveDir;
        /// <summary>Resources root; null: GAME_RESOURCES or an Assets/Resources found upward.</summary>
        public string ResourcesRoot;
        /// <summary>Seed of UnityEngine.Random; null leaves it unseeded.</summary>
        public int? Seed;

        private TextWriter output;
        private TextWriter hostOutput;
        /// <summary>
        /// Counts the frames run so far; the screen command uses zero to run one frame first, so
        /// there is a finished GUI frame to read.
        /// </summary>
        private int frameCount;
        /// <summary>
        /// Set at the end of a frame once the game has asked to quit; every loop over commands,
        /// gestures and idle frames checks it.
        /// </summary>
        private bool quitSeen;

        /// <summary>
        /// Kept so AwakeAndStart can wake the camera behaviours before all others.
        /// </summary>
        private GameObject mainCamera;
        private GameObject backgroundCamera;

        /// <summary>
        /// Runs the script. Everything printed (game log and host lines) goes to output; the host's own
        /// lines (screen dumps, quit, EXCEPTION) also go to hostOutput when given.
        /// Returns the exit code: 0 done, 1 an exception escaped, 2 bad script.
        /// </summary>
        public int Run(IEnumerable<string> scriptLines, TextWriter output, TextWriter hostOutput)
        {
            this.output = output;
            this.hostOutput = hostOutput;
            // The game's log goes to the same writer as the host's lines, so both appear in the
            // order they happened.
            Debug.SetOutput(output);

            List<ScriptCommand> commands;
            try
            {
                // The whole script is parsed before any setup, so a bad line returns 2 without
                // touching game state.
                commands = Script.Parse(scriptLines);
            }
            catch (FormatException e)
            {
                Print("ERROR: bad script: " + e.Message);
                return 2;
            }

            try
            {
                // The order matters: the scene must exist before any Awake, and every Awake must
                // run before any Start.
                Setup();
                BuildScene();
                AwakeAndStart();
                foreach (ScriptCommand command in commands)
                {
                    if (quitSeen)
                        break;
                    Execute(command);
                }
                if (quitSeen)
                    Print("quit");
                // Sent whether the commands ran out or a quit was seen.
                SendToAll("OnApplicationQuit");
            }
            catch (Exception e)
            {
                // Any exception from setup, the scene or a frame ends the run with exit code 1.
                Print("EXCEPTION " + e);
                return 1;
            }
            output.Flush();
            return 0;
        }

        private void Print(string line)
        {
            output.WriteLine(line);
            // The second write is skipped when no host writer is given or it is the same writer,
            // so a line is never printed twice.
            if (hostOutput != null && hostOutput != output)
                hostOutput.WriteLine(line);
        }

        // SETUP

        private void Setup()
        {
            Screen.width = Width;
            Screen.height = Height;
            // Null or empty leaves the save folder as it is.
            if (!string.IsNullOrEmpty(SaveDir))
                Application.SetSaveFolder(SaveDir);
            if (!string.IsNullOrEmpty(ResourcesRoot))
                Resources.SetRoot(ResourcesRoot);
            if (Seed.HasValue)
                UnityEngine.Random.seed = Seed.Value;
            // Time is reset before the scene is built, so Awake and Start see zero time and a
            // one-frame step.
            Application.QuitRequested = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = FrameTime;
            // Called with no touches, so the first Awake and Start read empty input.
            Input.SetTouches();
            GL.ResetState();
            // An empty GUI frame is opened and closed, so the GUI starts from a finished frame.
            GUI.BeginFrame();
            GUI.EndFrame();
            // Checked after ResourcesRoot is applied, so the warning only shows when no root is
            // known at all.
            if (Resources.Root == null)
                Debug.LogWarning("No resources folder found (set GAME_RESOURCES); text data will be missing");
        }

        /// <summary>The scene of the game: the cameras and controllers the scripts find, built before any Awake.</summary>
        private void BuildScene()
        {
            // While this is set, the components added below wait for AwakeAndStart to run their
            // Awake, so every object exists before any Awake looks for it. The finally clears it
            // even if a constructor throws.
            MonoBehaviour.HostDefersAwake = true;
            try
            {
                mainCamera = new GameObject("Main Camera");
                // Depth 0 against the background camera's -1 makes RunFrame render the background
                // camera first.
                mainCamera.AddComponent<Camera>().depth = 0f;
                mainCamera.AddComponent<CameraInit>();

                backgroundCamera = new GameObject("Background Camera");
                backgroundCamera.AddComponent<Camera>().depth = -1f;
                backgroundCamera.AddComponent<CameraBackgroundInit>();

                new GameObject("GameController").AddComponent<GameController>();

                GameObject audio = new GameObject("AudioController");
                audio.AddComponent<AudioController>();
                AddAudioGroup(audio, "SFX");
                AddAudioGroup(audio, "MUSIC");

                TextController text = new GameObject("TextController").AddComponent<TextController>();
                // The skin is assigned before TextController's Awake runs.
                text.fontSkin = CreateFontSkin();

                new GameObject("SocialProfile").AddComponent<SocialProfile>();
                new GameObject("SocialNetwork").AddComponent<SocialNetwork>();
                new GameObject("Notification").AddComponent<Notification>();
                new GameObject("ServerListener").AddComponent<ServerListener>();
            }
            finally
            {
                MonoBehaviour.HostDefersAwake = false;
            }
        }

        private static void AddAudioGroup(GameObject parent, string groupName)
        {
            GameObject group = new GameObject(groupName);
            // Each group becomes a child object of AudioController.
            group.transform.parent = parent.transform;
            group.AddComponent<AudioGroupComponent>().m_groupName = groupName;
        }

        /// <summary>The skin TextController reads: one style per font it names, white text.</summary>
        public static GUISkin CreateFontSkin()
        {
            GUISkin skin = new GUISkin();
            skin.name = "FontSkin";
            skin.customStyles.Add(new GUIStyle("debugFont", 20, Color.white));
            skin.customStyles.Add(new GUIStyle("smallFont", 20, Color.white));
            skin.customStyles.Add(new GUIStyle("mediumFont", 24, Color.white));
            skin.customStyles.Add(new GUIStyle("largeFont", 24, Color.white));
            skin.customStyles.Add(new GUIStyle("headerFont", 45, Color.white));
            skin.customStyles.Add(new GUIStyle("menuFont", 80, Color.white));
            return skin;
        }

        /// <summary>Awake on every scene object (cameras first, in creation order), then Start.</summary>
        private void AwakeAndStart()
        {
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                // The first pass wakes only the behaviours on the two camera objects; the second
                // pass goes over every live behaviour, the camera ones included.
                if (mb.gameObject == mainCamera || mb.gameObject == backgroundCamera)
                    Wake(mb);
            }
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
                Wake(mb);
            // Start runs only after every Awake.
            StartPending();
        }

        private static void Wake(MonoBehaviour mb)
        {
            // Behaviours on inactive objects are not woken, and StartPending skips them because it
            // requires AwakeDone.
            if (mb != null && mb.gameObject.activeInHierarchy)
                mb.RunAwake();
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                // Also called at the start of every frame, so a behaviour that has been woken but
                // not yet started gets its Start once it is active and enabled, before its first
                // Update.
                if (mb != null && mb.AwakeDone && !mb.StartDone && mb.isActiveAndEnabled)
                    mb.RunStart();
            }
        }

        private static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                // This checks only that the object is active, so a disabled component on an active
                // object still gets these messages.
                if (mb != null && mb.AwakeDone && mb.gameObject.activeInHierarchy)
                    mb.SendMessageToSelf(message, args);
            }
        }

        // FRAMES

        /// <summary>One frame: time, touches, Start/Update, coroutines, destroys, cameras, GUI.</summary>
        public void RunFrame(params Touch[] touches)
        {
            frameCount++;
            // A time scale of 0.5 gives steps of 1/60 s; a time scale of 0 stops Time.time while
            // frames still run.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Idle frames pass no touches, so input is empty on those frames.
            Input.SetTouches(touches);

            StartPending();
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                if (mb != null && mb.StartDone && mb.isActiveAndEnabled)
                    mb.SendMessageToSelf("Update");
            }
            // Coroutines advance after every Update, by the same scaled step.
            MonoBehaviour.StepCoroutines(Time.deltaTime);
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                if (mb != null && mb.StartDone && mb.isActiveAndEnabled)
                    mb.SendMessageToSelf("LateUpdate");
            }
            // Pending destroys are processed here, after LateUpdate, and again after OnGUI.
            UnityEngine.Object.ProcessPendingDestroys();

            // cameras by depth: the background camera first, then the main camera
            List<Camera> cameras = new List<Camera>();
            foreach (GameObject go in GameObject.LiveGameObjects())
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam != null && cam.isActiveAndEnabled)
                    cameras.Add(cam);
            }
            // Sorted by ascending depth, so -1 (background) is drawn before 0 (main).
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera cam in cameras)
            {
                if (cam == null)
                    continue;
                // The modelview matrix is reset for each camera, so one camera's transforms do not
                // carry into the next.
                GL.modelview = Matrix4x4.identity;
                foreach (MonoBehaviour mb in cam.GetComponentsInChildren<MonoBehaviour>())
                {
                    // Only behaviours on the camera's own object get OnPostRender; those on its
                    // child objects are skipped.
                    if (mb.gameObject == cam.gameObject && mb.StartDone && mb.isActiveAndEnabled)
                        mb.SendMessageToSelf("OnPostRender");
                }
            }

            // The labels drawn between BeginFrame and EndFrame are what PrintScreen reads later.
            GUI.BeginFrame();
            foreach (MonoBehaviour mb in MonoBehaviour.LiveBehaviours())
            {
                if (mb != null && mb.StartDone && mb.isActiveAndEnabled)
                    mb.SendMessageToSelf("OnGUI");
            }
            GUI.EndFrame();
            UnityEngine.Object.ProcessPendingDestroys();

            // The request takes effect only after the whole frame has run.
            if (Application.QuitRequested)
                quitSeen = true;
        }

        private void RunFrames(List<Touch[]> frames)
        {
            foreach (Touch[] touches in frames)
            {
                // A quit cuts the gesture short, so its Ended touch may never be sent.
                if (quitSeen)
                    return;
                RunFrame(touches);
            }
        }

        private void Idle(int frames)
        {
            for (int i = 0; i < frames && !quitSeen; i++)
                RunFrame();
        }

        // COMMANDS

        private void Execute(ScriptCommand c)
        {
            // Script.Parse has already checked the number of arguments for each verb, so these
            // indexes are in range.
            float[] a = c.Args;
            switch (c.Verb)
            {
                case "tap":
                    RunFrames(Tap(new Vector2(a[0], a[1]), 1));
                    // One touch-free frame after each gesture lets the game see the release
                    // settle; a tap takes 3 frames in all.
                    Idle(1);
                    break;
                case "doubletap":
                    RunFrames(Tap(new Vector2(a[0], a[1]), 1));
                    Idle(DOUBLE_TAP_GAP_FRAMES);
                    // The second tap carries tapCount 2. The full doubletap is 2 + 2 + 2 + 1 = 7
                    // frames.
                    RunFrames(Tap(new Vector2(a[0], a[1]), 2));
                    Idle(1);
                    break;
                case "drag":
                    // 12 gesture frames plus 1 idle frame.
                    RunFrames(Drag(new Vector2(a[0], a[1]), new Vector2(a[2], a[3])));
                    Idle(1);
                    break;
                case "hold":
                    RunFrames(Hold(new Vector2(a[0], a[1]), a[2]));
                    Idle(1);
                    break;
                case "pinch":
                    RunFrames(Pinch(new Vector2(a[0], a[1]), a[2]));
                    Idle(1);
                    break;
                case "wait":
                    // Rounded to whole frames: 0.1 s waits 3 frames, and 0.01 s waits none.
                    Idle(FramesFor(a[0]));
                    break;
                case "screen":
                    if (frameCount == 0)
                        Idle(1);
                    PrintScreen();
                    break;
                case "pause":
                    // Pause sends pause before the loss of focus, and resume sends them in reverse
                    // order.
                    SendToAll("OnApplicationPause", true);
                    SendToAll("OnApplicationFocus", false);
                    break;
                case "resume":
                    SendToAll("OnApplicationFocus", true);
                    SendToAll("OnApplicationPause", false);
                    break;
            }
        }

        private static int FramesFor(float seconds)
        {
            // Math.Round on a double rounds halves to even.
            return (int)Math.Round(seconds / FrameTime);
        }

        private static Touch MakeTouch(int finger, Vector2 pos, Vector2 delta, int taps, TouchPhase phase)
        {
            Touch t = new Touch();
            t.fingerId = finger;
            t.position = pos;
            t.deltaPosition = delta;
            // Touch deltaTime is always one unscaled frame, whatever the time scale.
            t.deltaTime = FrameTime;
            t.tapCount = taps;
            t.phase = phase;
            return t;
        }

        /// <summary>Down on one frame, up on the next.</summary>
        public static List<Touch[]> Tap(Vector2 p, int tapCount)
        {
            return new List<Touch[]>
            {
                new[] { MakeTouch(0, p, Vector2.zero, tapCount, TouchPhase.Began) },
                new[] { MakeTouch(0, p, Vector2.zero, tapCount, TouchPhase.Ended) },
            };
        }

        /// <summary>Down at from, moved in equal steps over DRAG_FRAMES frames, up at to.</summary>
        public static List<Touch[]> Drag(Vector2 from, Vector2 to)
        {
            List<Touch[]> frames = new List<Touch[]>();
            frames.Add(new[] { MakeTouch(0, from, Vector2.zero, 1, TouchPhase.Began) });
            Vector2 prev = from;
            for (int i = 1; i <= DRAG_FRAMES; i++)
            {
                // Linear steps from the start point: from (100,100) to (300,100) each Moved frame
                // advances 20 px with a deltaPosition of 20.
                Vector2 p = from + (to - from) * ((float)i / DRAG_FRAMES);
                frames.Add(new[] { MakeTouch(0, p, p - prev, 1, TouchPhase.Moved) });
                prev = p;
            }
            frames.Add(new[] { MakeTouch(0, to, Vector2.zero, 1, TouchPhase.Ended) });
            return frames;
        }

        /// <summary>Down, still for the given seconds, up.</summary>
        public static List<Touch[]> Hold(Vector2 p, float seconds)
        {
            List<Touch[]> frames = new List<Touch[]>();
            frames.Add(new[] { MakeTouch(0, p, Vector2.zero, 1, TouchPhase.Began) });
            // 1 s gives 30 Stationary frames between Began and Ended; 0 s puts Ended on the frame
            // right after Began.
            int still = FramesFor(seconds);
            for (int i = 0; i < still; i++)
                frames.Add(new[] { MakeTouch(0, p, Vector2.zero, 1, TouchPhase.Stationary) });
            frames.Add(new[] { MakeTouch(0, p, Vector2.zero, 1, TouchPhase.Ended) });
            return frames;
        }

        /// <summary>
        /// Two fingers on a horizontal line through the centre, PINCH_START_DISTANCE apart, moving
        /// until their distance is multiplied by factor (above 1 spreads, below 1 pinches).
        /// </summary>
        public static List<Touch[]> Pinch(Vector2 center, float factor)
        {
            List<Touch[]> frames = new List<Touch[]>();
            float start = PINCH_START_DISTANCE;
            // A factor of 0.5 ends the fingers at 100 px apart, so each of the 10 steps closes 10
            // px, 5 px per finger.
            float end = PINCH_START_DISTANCE * factor;
            Vector2 half = new Vector2(start * 0.5f, 0f);
            frames.Add(new[]
            {
                MakeTouch(0, center - half, Vector2.zero, 1, TouchPhase.Began),
                MakeTouch(1, center + half, Vector2.zero, 1, TouchPhase.Began),
            });
            Vector2 prevHalf = half;
            for (int i = 1; i <= PINCH_FRAMES; i++)
            {
                float d = start + (end - start) * ((float)i / PINCH_FRAMES);
                Vector2 h = new Vector2(d * 0.5f, 0f);
                frames.Add(new[]
                {
                    MakeTouch(0, center - h, -(h - prevHalf), 1, TouchPhase.Moved),
                    MakeTouch(1, center + h, h - prevHalf, 1, TouchPhase.Moved),
                });
                prevHalf = h;
            }
            frames.Add(new[]
            {
                MakeTouch(0, center - prevHalf, Vector2.zero, 1, TouchPhase.Ended),
                MakeTouch(1, center + prevHalf, Vector2.zero, 1, TouchPhase.Ended),
            });
            return frames;
        }

        // SCREEN

        /// <summary>
        /// Prints each label of the last GUI frame as "label X Y TEXT", then "window: " and
        /// Global.game_window. X, Y is the point the game placed the label at (the centre of a centred
        /// label, the start point of a left-aligned one) in screen pixels, origin bottom left, like the
        /// script's coordinates; line breaks in TEXT are written as \n.
        /// </summary>
        private void PrintScreen()
        {
            foreach (GUILabelRecord label in GUI.LastFrameLabels())
            {
                float x = label.position.x;
                float y = label.position.y;
                if (label.alignment == TextAnchor.MiddleCenter)
                {
                    // A centred rect is reported at its middle: x 100 with width 200 gives 200.
                    // Other alignments keep the rect's corner.
                    x += label.position.width * 0.5f;
                    y += label.position.height * 0.5f;
                }
                // Carriage returns are dropped and newlines escaped, so each label stays on one
                // output line.
                string text = (label.text ?? "").Replace("\r", "").Replace("\n", "\\n");
                // The y value is flipped against the screen height: with a height of 720, a GUI y
                // of 20 prints as 700.
                Print(string.Format(CultureInfo.InvariantCulture, "label {0} {1} {2}", (int)Math.Round(x), (int)Math.Round(Screen.height - y), text));
            }
            Print("window: " + Global.game_window);
        }
    }
}
