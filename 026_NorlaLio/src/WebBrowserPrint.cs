/*
 * Prints a file by loading it into an unseen WebBrowser control, pumping window messages until
 * loading completes, then printing.
 */
using System;
using System.Windows.Forms;


namespace NorlaLio
{
   public class WebBrowserPrint
    {
       static public void Print(String pcFile)
       {
           WebBrowser lcWB = new WebBrowser();

           lcWB.Navigate(pcFile);
           while (lcWB.ReadyState != WebBrowserReadyState.Complete)
           {
               // wait
               Application.DoEvents();
           }
           lcWB.Print();

       }
    }
}
