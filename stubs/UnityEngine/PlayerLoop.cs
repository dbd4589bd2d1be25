// Stand-in for the Unity engine: the frame that Unity runs around the scripts. The program that
// hosts the game calls it; the scripts never do.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// The lines that the scripts printed.
        /// </summary>
        public static readonly List<string> printed = new List<string>();
        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// Empties the scene, the input and what was kept, for a new scene.
        /// </summary>
        public static void Load()
        {
            GameObject.scene.Clear();
            started.Clear();
            printed.Clear();
            GUI.drawn.Clear();
            Input.Clear();
            quit = false;
        }

        /// <summary>
        /// Start once on each behaviour before its first Update, then Update on every behaviour,
        /// then OnGUI on every behaviour.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (started.Add(behaviour))
                {
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }
            GUI.drawn.Clear();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "OnGUI");
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Calls the behaviour's message method by name, as Unity does; the methods are private.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
