// Stand-in for the author's toolkit SuperLibrary.ToolKit.Unity, which no registry serves:
// SuperDebug's on-screen debug lines and Tween's moves, only the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace SuperLibrary.ToolKit.Unity
{
    public static class SuperDebug
    {
        private static readonly List<string> lines = new List<string>();

        /// <summary>
        /// The debug text drawn on screen: the last line given for each name.
        /// </summary>
        public static IReadOnlyList<string> Lines
        {
            get { return lines; }
        }

        public static string Info(string name, object value)
        {
            return name + ": " + value;
        }

        public static void Log4GUI(params string[] infos)
        {
            foreach (string info in infos)
            {
                string name = info.Substring(0, info.IndexOf(':') + 1);
                int index = lines.FindIndex(line => line.StartsWith(name));
                if (index < 0)
                {
                    lines.Add(info);
                }
                else
                {
                    lines[index] = info;
                }
            }
        }
    }

    /// <summary>
    /// Moves an object's position to a target over the time given, with the ease given.
    /// </summary>
    public class Tween
    {
        public enum AxisType
        {
            All
        }

        public enum EaseType
        {
            Linear
        }

        private static readonly Dictionary<GameObject, Tween> prepared = new Dictionary<GameObject, Tween>();

        private Vector3 value;
        private float seconds;
        private bool valueIsTarget;

        public static Tween Let(GameObject obj)
        {
            Tween tween = new Tween();
            prepared[obj] = tween;
            return tween;
        }

        public static void Launch(GameObject obj)
        {
            Tween tween = prepared[obj];
            prepared.Remove(obj);
            TweenRunner runner = obj.AddComponent<TweenRunner>();
            runner.From = obj.transform.position;
            runner.To = tween.valueIsTarget ? tween.value : runner.From + tween.value;
            runner.Seconds = tween.seconds;
        }

        public Tween PositionTo(AxisType axis, Vector3 value)
        {
            this.value = value;
            return this;
        }

        public Tween TakeTime(float seconds)
        {
            this.seconds = seconds;
            return this;
        }

        public Tween Ease(EaseType ease)
        {
            return this;
        }

        public Tween ValueIsTarget(bool isTarget)
        {
            valueIsTarget = isTarget;
            return this;
        }

        public Tween LaterProcess()
        {
            return this;
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        public Vector3 From;
        public Vector3 To;
        public float Seconds;
        private float elapsed;

        private void Update()
        {
            elapsed += Time.deltaTime;
            transform.position = Vector3.Lerp(From, To, Seconds > 0f ? elapsed / Seconds : 1f);
            if (elapsed >= Seconds)
            {
                Destroy(this);
            }
        }
    }
}
