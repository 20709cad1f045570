/*
 * Checks a VAT number against the EU VAT checking service in one of two ways: Check calls the
 * service's SOAP client, and CheckUri posts to its web query page. Both return a bool, and the
 * registered name, the address and the last error message are kept in the public fields.
 */
using System;
using System.Net;
using System.IO;

namespace NorlaLio
{
    public class CheckVat
    {
        public string  scName="";
        public string  scAdress="";
        public string  scError = "";        

        public bool Check(String lcCountryCode ,String lcVatNumber)
        {
            eu.europa.ec.checkVatService ireps = new eu.europa.ec.checkVatService();

            Boolean reip;
            String name;
            String addres;
            

            reip = false;
            name = "";
            addres = "";           


            // Results of the previous check are cleared first, so stale values do not carry over
            // into a new call.
            scName = "";
            scAdress = "";
            scError = "";
            try
            {
                // On an exception the valid flag keeps its false value, so Check returns false and
                // the message stays in scError.
                ireps.checkVat(ref lcCountryCode, ref lcVatNumber,  out reip, out name, out addres );
                
                
            }
            catch (Exception ex)
            {
                scError = ex.Message;

            }

            if (reip == true)
            {
                // Name and address are copied only for a valid number, and only when the service
                // sent them.
                if (name != null)
                    scName = name;
                if (addres != null)
                    scAdress = addres;


                return true;
            }
            else
            {
                return false;
            }
        }
        public bool CheckUri(String lcCountryCode, String lcVatNumber)
        {
            try
            {

                // The country code fills both the ms and iso query values.
                string url = "http://ec.europa.eu/taxation_customs/vies/viesquer.do?ms=" + lcCountryCode + "&iso=" + lcCountryCode + "&vat=" + lcVatNumber;
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(url);
                myReq.Method = "POST";
                
                using (HttpWebResponse myResponse = (HttpWebResponse)myReq.GetResponse())
                using (Stream s = myResponse.GetResponseStream())
                using (StreamReader readStream = new StreamReader(s))
                {
                string sRet=readStream.ReadToEnd();
                // Success is judged only by whether the confirmation phrase appears in the
                // returned page text; this method never sets scName or scAdress.
                if (sRet.IndexOf("Yes, valid VAT number") > 0)
                    return true;
                else
                    return false;
                }

            }
            catch (Exception ex) {
                scError = ex.Message;

            }
            return false;
        }
        
    }
}
