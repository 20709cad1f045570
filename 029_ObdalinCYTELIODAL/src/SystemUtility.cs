using System.ServiceProcess;
using System.Threading;

namespace Obdalin.CYTELIO.DAL
{
    public class SystemUtility
    {
        /// <summary>
        /// Needs rights to control Windows services. Other states such as StartPending are left
        /// alone.
        /// </summary>
        public static void StartMSDTCService()
        {
            // Mono has no Windows service control (ServiceController is not implemented there), so no MSDTC to start.
            if (System.Type.GetType("Mono.Runtime") != null)
                return;
            var service = new ServiceController("MSDTC");
    
            switch (service.Status)
            {
                case ServiceControllerStatus.Stopped:
                    service.Start();

                    //wait for it to start... this helps us know if it has started or errored out..
                    Thread.Sleep(3000);

                    break;
                case ServiceControllerStatus.Paused:
                    service.Continue();
                    break;
            }
        }
    }
}
