/*
 * ASP.NET module hooking two pipeline events: after the request handler runs it reads
 * DALEngine.CurrentContext, and at the end of every request it calls
 * TSessionManager.Instance.Activate(); Dispose releases nothing.
 */
using System;
using System.Web;

namespace Obdalin.CYTELIO.DAL
{
    public class HttpSessionModule : IHttpModule
    {
        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            context.PostRequestHandlerExecute += context_PostRequestHandlerExecute;
            context.EndRequest += context_EndRequest;
        }

        private void context_PostRequestHandlerExecute(Object sender, EventArgs e)
        {
            var dalContext = DALEngine.CurrentContext;
        }

        private void context_EndRequest(Object sender, EventArgs e)
        {
            TSessionManager.Instance.Activate();
        }
    }
}
