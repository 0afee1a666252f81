/*
 * Times named code sections with a shared static table of Stopwatch objects, one per name. Start
 * and Reset create a watch on first use, while Stop and StopAndShow ignore names they have never
 * seen. Elapsed time adds up across Start/Stop pairs until a reset. StopAndShow and reading
 * ResultString (which Show does) both reset the watches they report, so a report uses up the
 * totals it shows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

namespace MyProfiler
{
    public static class TimeIt
    {
        /// <summary>
        /// Keyed by section name. Every caller of the class shares this one table, and entries stay
        /// in it until Clear.
        /// </summary>
        private static Dictionary<string, Stopwatch> Result = new Dictionary<string, Stopwatch>();

        public static void Clear()
        {
            Result.Clear();
        }

        public static void Reset()
        {
            foreach (KeyValuePair<string, Stopwatch> res in Result)
            {
                res.Value.Reset();
            }
        }

        public static void Reset(string name)
        {
            if (!Result.ContainsKey(name))
            {
                Stopwatch watch = new Stopwatch();
                Result.Add(name, watch);
            }

            Result[name].Reset();
        }

        /// <summary>
        /// Calling Start on a watch that is already running has no effect, so a nested Start with
        /// the same name does not restart timing. For example, Start, 5 ms, Stop, Start, 3 ms, Stop
        /// leaves 8 ms.
        /// </summary>
        public static void Start(string name)
        {
            if (!Result.ContainsKey(name))
            {
                Stopwatch watch = new Stopwatch();
                Result.Add(name, watch);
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

        public static void StopAndShow(string name)
        {
            if (Result.ContainsKey(name))
            {
                Result[name].Stop();
                MessageBox.Show(String.Format("{0} : {1}ms\r\n", name, Result[name].ElapsedMilliseconds));
                Result[name].Reset();
            }
        }

        public static void Show()
        {
            MessageBox.Show(ResultString);
        }

        public static string ResultString
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                foreach (KeyValuePair<string, Stopwatch> res in Result)
                {
                    builder.AppendFormat("{0} : {1}ms\r\n", res.Key, res.Value.ElapsedMilliseconds);
                    // Because each watch is reset here, a second read of ResultString reports 0ms
                    // for every name unless the sections ran again in between.
                    res.Value.Reset();
                }

                return builder.ToString();
            }
        }
    }
}
