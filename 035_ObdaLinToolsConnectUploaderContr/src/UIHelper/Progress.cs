using System;
using System.Collections.Generic;

namespace ObdaLin.Library.DP.UIHelper.Progress
{
    /// <summary>
    /// Receives the progress of a long work: OnReady with the number of steps, then OnMessage and
    /// OnStep for each of them, and OnFinish at the end.
    /// </summary>
    public interface IProgressListener
    {
        void OnMessage(String action, String message);
        void OnReady(Int32 steps);
        void OnUpdate();
        void OnStep();
        void OnFinish(Boolean result);
    }

    /// <summary>
    /// Passes each progress call on to every listener added.
    /// </summary>
    public class ProgressProvider : IProgressListener
    {
        protected List<IProgressListener> listeners = new List<IProgressListener>();

        public void Add(IProgressListener listener)
        {
            if (listener != null) listeners.Add(listener);
        }

        public void OnMessage(String action, String message) { listeners.ForEach(x => x.OnMessage(action, message)); }
        public void OnReady(Int32 steps) { listeners.ForEach(x => x.OnReady(steps)); }
        public void OnUpdate() { listeners.ForEach(x => x.OnUpdate()); }
        public void OnStep() { listeners.ForEach(x => x.OnStep()); }
        public void OnFinish(Boolean result) { listeners.ForEach(x => x.OnFinish(result)); }
    }
}
