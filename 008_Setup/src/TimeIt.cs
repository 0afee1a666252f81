/*
 * Keeps named stopwatches in one static dictionary, so timings can be started, stopped and
 * reported by name from anywhere in the program. Start and Reset create a stopwatch on first use,
 * while Stop and StopAndShow ignore unknown names.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace NewDatabaseSupport
{
    public static class TimeIt
    {
        private static Dictionary<string, Stopwatch> Result = new Dictionary<string, Stopwatch>();

        public static void Clear()
        {
            Result.Clear();
        }

        public static void Reset()
        {
            foreach (var pair in Result)
            {
                pair.Value.Reset();
            }
        }

        public static void Reset(string name)
        {
            if (!Result.ContainsKey(name))
            {
                Stopwatch sw = new Stopwatch();
                Result.Add(name, sw);
            }
            Result[name].Reset();
        }

        /// <summary>
        /// Starting again without a Reset adds to the time already measured.
        /// </summary>
        public static void Start(string name)
        {
            if (!Result.ContainsKey(name))
            {
                Stopwatch sw = new Stopwatch();
                Result.Add(name, sw);
            }
            Result[name].Start();
        }

        public static void Stop(string name)
        {
            if (Result.ContainsKey(name))
            {
                Result[name].Stop();
            }
        }

        /// <summary>
        /// Shows the elapsed time in a message box, then zeroes the stopwatch for the next
        /// measurement.
        /// </summary>
        public static void StopAndShow(string name)
        {
            if (Result.ContainsKey(name))
            {
                Result[name].Stop();
                System.Windows.Forms.MessageBox.Show(string.Format("{0} : {1}ms\r\n", name, Result[name].ElapsedMilliseconds));
                Result[name].Reset();
            }
        }

        /// <summary>
        /// Lists every stopwatch in one message box; each is reset as it is listed, which also
        /// stops any that are still running.
        /// </summary>
        public static void Show()
        {
            var show = new System.Text.StringBuilder();
            foreach (var pair in Result)
            {
                show.AppendFormat("{0} : {1}ms\r\n", pair.Key, pair.Value.ElapsedMilliseconds);
                pair.Value.Reset();
            }
            System.Windows.Forms.MessageBox.Show(show.ToString());
        }
    }
}
