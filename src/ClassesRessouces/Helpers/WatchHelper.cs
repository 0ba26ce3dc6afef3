/*
 * Keeps a static list of InstanceWatch entries that Clear empties, either entirely or by label.
 * The start, stop and sum methods neither read nor change that list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public static class WatchHelper
    {
        private static readonly List<InstanceWatch> Instances = new List<InstanceWatch>();

        public static void Clear()
        {
            Instances.Clear();
        }

        public static void Clear(string label)
        {
            Instances.RemoveAll(i => i.Label == label);
        }

        public static Guid StartWatch(string label)
        {
            // Returns a new Guid on every call and stores nothing against it.
            return Guid.NewGuid();
        }

        public static InstanceWatch StopWatch(Guid key, bool logTime = true)
        {
            // Returns null whatever key is given.
            return null;
        }

        public static double SumWatch(string label, bool logTime = true)
        {
            // Returns 0 whatever label is given.
            return 0;
        }
    }

    public class InstanceWatch
    {
        public Guid Key { get; set; }

        public string Label { get; set; }

        public Stopwatch Watch { get; set; }

        /// <summary>
        /// The constructor does not set Elapsed, so it starts at TimeSpan.Zero.
        /// </summary>
        public TimeSpan Elapsed { get; set; }

        public InstanceWatch(Guid key, Stopwatch watch, string label)
        {
            Key = key;
            Watch = watch;
            Label = label;
        }
    }

    public class NoWatchFindException : Exception
    {
        /// <summary>
        /// The message is "No watch found for label " followed by the label.
        /// </summary>
        public NoWatchFindException(string label) : base("No watch found for label " + label)
        {
        }
    }
}
