// The stand-in's own host calls (not Unity's): what Unity, the player and a scene file do for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        // One frame: Starts, Updates, coroutines, LateUpdates, OnGUI, destroys, a pending scene swap.
        public static void RunFrame() { Engine.Frame(); }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        // Frames for that much game time.
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.DeltaTime);
            RunFrames(Math.Max(1, frames));
        }

        // The code that makes a scene's objects, by scene name, for LoadScene and LoadSceneAsync.
        public static void RegisterScene(string name, Action build) { Engine.s_scenes[name] = build; }

        // Makes objects as one scene: every Awake and OnEnable once all of them and their fields are set.
        public static void MakeScene(Action build) { Engine.Build(build); }

        // A prefab: the objects made by build are outside the scene, get no messages and are not found.
        public static GameObject MakePrefab(Func<GameObject> build) { return Engine.MakePrefab(build); }

        // The pointer for the next frames (screen pixels) and whether its button is down.
        public static void SetPointer(Vector3 position, bool pressed)
        {
            Input.s_pointer = position;
            Input.s_pressed = pressed;
        }

        public static void SetDataPath(string path) { Application.s_dataPath = path; }

        // The labels that OnGUI drew in the last frame.
        public static IReadOnlyList<string> ScreenLabels { get { return GUI.s_labels; } }

        // All objects gone, scene registry and PlayerPrefs emptied, time back to 0.
        public static void Reset() { Engine.Reset(); }
    }
}
