using System;

namespace NorlaLio
{
    public class RTF
    {
        public string StripRTF(string rtfString)
        {
            string result = rtfString;

            try
            {
                //if the string passed in contains any RTF tags
                // then process the string using a RichTextBox to get the
                // RTF tags out of the text
                if (IsRichText(rtfString) == true)
                {
                    using (System.Windows.Forms.RichTextBox rtText = new System.Windows.Forms.RichTextBox())
                    {
                        rtText.Rtf = rtfString;
                        result = rtText.Text;
                    }
                }
                else
                {
                    result = rtfString;
                }
            }
            catch
            {
                throw;
            }

            //return the value
            return result;

        }

        public bool IsRichText(string testString)
        {
            if ((testString != null && testString.Trim().StartsWith("{\\rtf")) == true)
                return true;
            else
                return false;
        }


    }
}
