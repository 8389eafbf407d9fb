// Helper shared by the SDK stand-ins (not a stand-in itself): the native SDKs deliver their callbacks
// on Unity's main thread some frames after the call; here they run on the frame loop
// (UnityEngine.Engine.Frame), each queued callback one frame after it was queued. The handler is
// (re)attached on every Run, so it survives Engine.Reset clearing the Frame event.
using System;
using System.Collections.Generic;

namespace StandIns
{
    public static class NextFrame
    {
        static List<Action> queue = new List<Action>();

        public static void Run(Action action)
        {
            queue.Add(action);
            UnityEngine.Engine.Frame -= Drain;
            UnityEngine.Engine.Frame += Drain;
        }

        /// <summary>Drops the callbacks still waiting (for tests starting afresh).</summary>
        public static void Clear()
        {
            queue.Clear();
        }

        static void Drain()
        {
            if (queue.Count == 0) return;
            var now = queue;
            queue = new List<Action>();
            foreach (var action in now)
            {
                try { action(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }
    }
}
