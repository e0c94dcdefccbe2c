using System;
using System.Timers;
using UnityEngine;
using Util.Interface;

namespace Util.Systems
{
    /// <summary>
    /// Elapsed is raised on a thread-pool thread, so EventTimeIsOut handlers run off the Unity main
    /// thread.
    /// </summary>
    public class Timer : ITimer
    {
        System.Timers.Timer Tm = new System.Timers.Timer();
        public event Action EventTimeIsOut = null;
        System.DateTime Begin;
        System.DateTime End;
        double Interval;
        public Timer()
        {
            
        }
        /// <summary>
        /// Init must be called before Run, or ticks raise no event. Calling Init twice attaches the
        /// handler twice.
        /// </summary>
        public void Init()
        {
            Tm.Elapsed += new System.Timers.ElapsedEventHandler(OnTimeElapsedEvent);
            Tm.Enabled = false;
        }

        /// <summary>
        /// After this call Tm is null, so this instance cannot be used again.
        /// </summary>
        public void Clear()
        {
            Tm.Dispose();
            Tm = null;
        }

        public void Run()
        {
            Tm.Start();
            Begin = System.DateTime.Now;
        }

        public void Stop()
        {
            Tm.Stop();
            Begin = System.DateTime.Now;
            End = System.DateTime.Now;
        }

        public void Pause()
        {       
            lock (this)
            {
                End = System.DateTime.Now;
                Tm.Enabled = false;
            }
        }

        /// <summary>
        /// This sets the interval to the time left in the current cycle. For example, with a 5000
        /// ms interval paused 2 s after Begin, the next tick comes in 3000 ms. Begin moves on by the
        /// time spent paused, so a later pause in the same cycle counts only the time run. A cycle
        /// already over (a one-shot that fired) ticks at once.
        /// </summary>
        public void Resume()
        {
            lock (this)
            {
                var elapsed = End - Begin;
                Tm.Interval = Math.Max(Interval - elapsed.TotalSeconds * 1000, 1);
                Begin = System.DateTime.Now - elapsed;
                Tm.Enabled = true;
            }
        }

        /// <summary>
        /// The interval is in milliseconds. It is stored so Resume and the tick handler can restore
        /// the full value.
        /// </summary>
        public void Set(double interval, bool autoReset)
        {
            Interval = interval;
            Tm.Interval = Interval;
            Tm.AutoReset = autoReset;
        }

        private void OnTimeElapsedEvent(object sender, ElapsedEventArgs e)
        {
            Debug.LogWarning("OnTimeElapsedEvent!");
            // After a shortened tick that follows Resume, this puts back the full interval for
            // later cycles.
            lock (this)
            {
                if (Tm.Interval != Interval)
                {
                    Tm.Interval = Interval;
                    End = System.DateTime.Now;
                }
                Begin = System.DateTime.Now;
            }
            EventTimeIsOut?.Invoke();                
        }
        
    }    
}
