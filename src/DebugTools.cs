/*
 * Console helpers for timing and memory use while debugging, and a delegate type for importing a
 * space from an XML node.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace Product_Configuration_Tool
{
    public delegate DataModel.Space ImportSpaceDelegate(XmlNode node, bool pertinent);

    // Chronometre qui ecrit ses temps sur la console.
    public class PrintingStopWatch : Stopwatch
    {
        private readonly string _name;
        private long _lastPartial;

        public PrintingStopWatch(string name)
        {
            _name = name;
        }

        public void printPartial(string label)
        {
            // Each partial is the time since the previous partial, or since the start for the
            // first one; the caller must call Start, because the constructor does not start the
            // watch.
            long now = ElapsedMilliseconds;
            Console.WriteLine("{0} - {1}: {2} ms (total {3} ms)", _name, label, now - _lastPartial, now);
            _lastPartial = now;
        }

        public void printTotal(string label = "")
        {
            Console.WriteLine("{0} - {1}: total {2} ms", _name, label, ElapsedMilliseconds);
        }
    }

    public static class DebugHelper
    {
        public static void PrintMemory(string label)
        {
            // GetTotalMemory(false) does not force a collection first, and the division truncates
            // to whole kilobytes.
            Console.WriteLine("{0}: {1} KB", label, GC.GetTotalMemory(false) / 1024);
        }
    }
}
