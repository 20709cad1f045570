/*
 * Talks to a scale over a serial port and can log each exchange to a dated file. Com_Init opens
 * the port once and must succeed before GetWeight, which sends a request, waits, and cuts the
 * reading out of the reply. Status holds the latest outcome or error text, and when lLogFile is
 * set each sent and received line is appended under WinDir.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;
using System.IO.Ports;


namespace NorlaLio
{
    public class ScaleClass
    {

        public string WinDir;
        public SerialPort sp;
        public FileStream fs;
        public StreamWriter sw;
        public bool lLogFile;
        public string Com_Port="COM1"; 
        public string Status="Wait for an action" ;
        public string DestFile = "Scale.log";
      
        public int  Com_Init()
        {
            // No system directory outside Windows (Mono): the root of the program's own drive stands in.
            string sysDir = System.Environment.SystemDirectory;
            // On Windows the first three characters of the system directory give its drive root,
            // so "C:\Windows\system32" yields "C:\".
            WinDir = sysDir.Length >= 3 ? sysDir.Substring(0, 3) : Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
            // A port that is already open is kept, and the call reports 0.
            if (sp == null)
            {
                try
                {
                    // 9600 baud, odd parity, 7 data bits and 1 stop bit; reads and writes time out
                    // after 100 ms.
                    sp = new SerialPort(Com_Port, 9600, Parity.Odd, 7, StopBits.One);
                    sp.ReadTimeout = 100;
                    sp.WriteTimeout = 100;
                    // Mono does not implement DiscardNull (throws); false is its default there anyway.
                    try { sp.DiscardNull = false; } catch (NotImplementedException) { }
                    sp.Close();
                    sp.Open();
                    sp.DiscardInBuffer();  //Flush> hangout first input
                    sp.DiscardOutBuffer(); //Flush> hangout first output
                    Status = "Port com connected";
                }
                catch ( Exception ex)
                {
                    Status = " (" + ex.Message + ")\n Portname : " + Com_Port + (sp != null ? ", Parity : " + sp.Parity + ", Stop bit : " + sp.StopBits + ", Data bits " + sp.DataBits : "");
                    if (sp != null)
                        sp.Dispose();
                    sp = null;
                    // The port is released and reset to null so a later call retries from the
                    // start; -1 signals failure.
                    return -1;
                }

                return 0;

            }
            return 0;
        }

        bool WriteToFile(string st)
        {
            string Message="";

            if (lLogFile)
            {
                try
                    {
                        // The log path is WinDir\Log\yyyyMMdd\DestFile, one folder per day that is
                        // created on first use, and lines are appended to it.
                        string dest = this.WinDir + "Log\\" + System.DateTime.Now.ToString("yyyyMMdd") + "\\";
                        if (!System.IO.Directory.Exists(dest)){
                            System.IO.Directory.CreateDirectory(dest);
                        }
                        fs = new FileStream(dest + DestFile, FileMode.Append, FileAccess.Write);
                        sw = new StreamWriter(fs);
                        sw.WriteLine(DateTime.Now + "&" + st);
                        sw.Close();
                    }
                catch ( Exception ex)
                    {
                        Message = ex.Message;
                        // A logging failure returns false, which GetWeight ignores.
                        return false;
                    }
            }
            return true;
        }
        public bool GetWeight(out string weightLB)
        {
            // weightLB is "0" on every failure path.
            weightLB = "0";
            if (sp == null)
                return false;

            try
            {
                sp.DiscardInBuffer();  //Flush> hangout first input
                sp.DiscardOutBuffer(); //Flush> hangout first output
                sp.Write("W");
                WriteToFile("Out --> W");
                // The reply is read 200 ms after the request with ReadExisting, so only what has
                // arrived by then is used.
                Thread.Sleep(200);

                string tmpstring = sp.ReadExisting();
                WriteToFile("In <-- " + tmpstring);
                if (tmpstring == null || tmpstring.Length < 2)
                    return false;
                // Drops the first and last characters of the reply, so "[12.5]" gives "12.5"; a
                // reply shorter than two characters returns false and leaves weightLB at "0".
                weightLB = tmpstring.Substring(1, tmpstring.Length - 2);

            }
            catch ( Exception ex)
            {
                Status = ex.Message;
                return false;
            }

            return true;

        }




    }
}
