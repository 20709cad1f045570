/*
 * Carries actions from a listener to its subscribers: a concrete IListener implements Run and
 * Close and raises ActionEvent objects through OnAction, each holding an action name and optional
 * JSON data.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket.Events
{
    public class ActionEvent
    {
        public string action;
        public Newtonsoft.Json.Linq.JObject data;

        public T Data<T>()
        {
            // Gives default(T) when data is null or does not convert, because the JObject overload
            // of Deserialize swallows the failure.
            return Tools.JTools.Deserialize<T>(data);
        }

        public ActionEvent(string action, Newtonsoft.Json.Linq.JObject data = null)
        {
            this.action = action;
            this.data = data;
        }
    }
}

namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket
{
    public abstract class IListener : IDisposable
    {
        public abstract void Run();
        public abstract void Close();

        public delegate void ActionHandler(object sender, Events.ActionEvent e);
        public event ActionHandler OnAction;

        public void Dispose()
        {
            this.Close();
        }

        protected void FireAction(Events.ActionEvent e)
        {
            // With no subscriber the event is null, so the action is dropped.
            if (this.OnAction != null)
                this.OnAction(this, e);
        }

        /// <summary>
        /// Raises an action of the listener itself (connection error, closed), with no data.
        /// </summary>
        protected void FireAction(string action)
        {
            this.FireAction(new Events.ActionEvent(action));
        }
    }
}
