/*
 * Wraps a Stopwatch. Time is raw Stopwatch ticks (see Stopwatch.Frequency), not milliseconds,
 * truncated to int.
 */
using UnityEngine;
using System.Diagnostics;

namespace Garrimex
{
    public class Timer
    {
        private Stopwatch sw_ = new Stopwatch();

        public int Time { get { return (int)sw_.ElapsedTicks; } }

        public void Reset()
        {
            sw_.Reset();
        }
        public void Start()
        {
            sw_.Start();
        }
        public void Stop()
        {
            sw_.Stop();
        }
    }
}
