/*
 * Reads identity fields and the photo from a smart card through a PKCS#11 module loaded from a
 * library file. Init or the first read loads the module into m. GetData and GetFile each open a
 * read-only session on the first slot that has a token, search for data objects by label, and
 * return the value, or "" and null when nothing matches. On any exception they store it in
 * LastException and drop the module, so the next call reloads it. ReadInfo fills every public
 * field in one pass and then disposes the module.
 */
using System;
using System.Text;
using Net.Sf.Pkcs11.Wrapper;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using System.IO;


namespace NorlaLio
{
    public class EidClass
    {
        /// <summary>
        /// Library file the module is loaded from; Init replaces it, and GetData and GetFile reuse
        /// it whenever they reload the module.
        /// </summary>
        private string mFileName = "beidpkcs11.dll";

        /// <summary>
        /// Holds the exception from the most recent failed read; nothing here clears it, so a value
        /// can come from an earlier call.
        /// </summary>
        public Exception LastException = null;
        
        /// <summary>
        /// Loaded PKCS#11 module: null until Init or the first read, and reset to null after
        /// Dispose or a failed read.
        /// </summary>
        private Module m=null;
        #region Properties


        public string Name = "";
        public string FirstName = "";
        public string CardNumber = "";
        public string NationalNumber = "";
        public string BirthDate = "";
        public string BirthPlace = "";
        public string Gender = "";
        public string Nationality = "";
        public string BeginValidityDate = "";
        public string EndValidityDate = "";
        public string Street = "";
        public string Municipality = "";
        public string ZIPCode = "";
        public string Country = "";
        public byte[] Picture;


        public void Init(string pstrFileName)
        {
            mFileName = pstrFileName;
            m = Module.GetInstance(mFileName);
        }
        public void Dispose()
        {

            if (m != null)
            {
                m.Dispose();
                m = null;

            }

        }
        public string ReadInfo()
        {
            Name = GetData("surname");
            // Joins the given names with the third-name initial; Trim removes the separating space
            // when the initial is empty, so "names" + " " + "" gives "names".
            FirstName = (GetData("firstnames") + " " + GetData("first_letter_of_third_given_name")).Trim();
            CardNumber = GetData("card_number");
            NationalNumber = GetData("national_number");
            BirthDate = GetData("date_of_birth");
            BirthPlace = GetData("location_of_birth");
            Gender = GetData("gender");
            Nationality = GetData("nationality");
            BeginValidityDate = GetData("validity_begin_date");
            EndValidityDate = GetData("validity_end_date");
            Street = GetData("address_street_and_number");
            Municipality = GetData("address_municipality");
            ZIPCode = GetData("address_zip");
            Picture = GetFile("PHOTO_FILE");

            // Each GetData call above reloads the module if needed, so disposing here only
            // releases it until the next read; the method returns "" in every case.
            Dispose();
            return "";
        }
        #endregion
       
        #region FileMethode


        public string GetData(string label)
        {
            string data = "";
            
            // Loads the module lazily, so reads work without Init and after ReadInfo or a failure
            // has released it.
            if (m == null)
               m = Module.GetInstance(mFileName);

            try
            {
                // true asks only for slots with a token present, and only the first such slot is
                // read.
                Slot[] slots = this.m.GetSlotList(true);
                if (slots.Length > 0)
                {
                    Slot slot = slots[0];
                    
                    Session session = slot.Token.OpenSession(true);
                    ByteArrayAttribute class_object = new ByteArrayAttribute(Net.Sf.Pkcs11.Wrapper.CKA.CLASS);
                    // CLASS is matched as the 4-byte, machine-order encoding of the data-object
                    // class value.
                    class_object.Value = BitConverter.GetBytes((uint)Net.Sf.Pkcs11.Wrapper.CKO.DATA);


                    ByteArrayAttribute LabelAttibute = new ByteArrayAttribute(Net.Sf.Pkcs11.Wrapper.CKA.LABEL);
                    LabelAttibute.Value = System.Text.Encoding.UTF8.GetBytes(label);

                    session.FindObjectsInit(new P11Attribute[] { class_object, LabelAttibute });
                    // At most 50 matches are fetched.
                    P11Object[] session_objects = session.FindObjects(50);
                    // Walks the matches from last to first and overwrites data whenever a value is
                    // present, so the returned text comes from the lowest-index match that has
                    // one; label is reused to hold each match's label for the console output.
                    for (int idx = session_objects.Length; idx > 0; idx--)
                    {
                        Data o = session_objects[idx - 1] as Data;
                        label = (((Net.Sf.Pkcs11.Objects.Storage)(o)).Label).ToString();
                        if (label != null) Console.WriteLine(label);
                        if (o.Value.Value != null)
                        {
                            data = System.Text.Encoding.UTF8.GetString(o.Value.Value);
                            Console.WriteLine(data);
                        }

                    }
                    // Ends the search that FindObjectsInit started; the session itself stays open.
                    session.FindObjectsFinal();
                }
                else
                {
                   Console.WriteLine("No card found\n");
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                // Releasing the module makes the next call reload it through GetInstance.
                m.Dispose();
                m = null;
            }
            return data;
        }

        byte[] GetFile(string Filename)
        {
            byte[] data=null ;
            const uint CKO_DATA = 0x00000000;
            if (m == null)
                m = Module.GetInstance(mFileName);
            try
            {
                Slot[] slots = this.m.GetSlotList(true);
                if (slots.Length > 0)
                {
                    Slot slot = slots[0];
                    Session session = slot.Token.OpenSession(true);
                    ByteArrayAttribute label = new ByteArrayAttribute(Net.Sf.Pkcs11.Wrapper.CKA.LABEL);
                    label.Value = System.Text.Encoding.UTF8.GetBytes(Filename);
                    ByteArrayAttribute class_object = new ByteArrayAttribute(Net.Sf.Pkcs11.Wrapper.CKA.CLASS);
                    class_object.Value = BitConverter.GetBytes(CKO_DATA);
                    session.FindObjectsInit(new P11Attribute[] { label, class_object });
                    // Only the first match is fetched; its raw bytes are returned unchanged, and
                    // data stays null when nothing matches.
                    P11Object[] session_objects = session.FindObjects(1);
                    if (session_objects.Length > 0)
                    {
                        Data o1 = session_objects[0] as Data;
                        data = o1.Value.Value;
                    }
                    session.FindObjectsFinal();


                }
                else
                {
                    Console.WriteLine("No card found\n");

                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                m.Dispose();
                m = null;
            }


            return data;
        }


        string ConvertUtf8ToString(string s)
        {
            string res;
            // Converts s to bytes with the system default code page, then decodes those bytes as
            // UTF-8.
            res = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Default.GetBytes(s)) ;
            return res;
        }

        #endregion FileMethode


        /// <summary>
        /// Reads the photo object again, updates Picture with it, and writes its bytes to
        /// pcFileName, creating the file or overwriting it.
        /// </summary>
        public void GetPicture(string pcFileName)
        {
            Picture = GetFile("PHOTO_FILE");
            FileStream PictureFile = new FileStream(pcFileName, FileMode.Create);
            BinaryWriter w = new BinaryWriter(PictureFile);
            w.Write(Picture);
            w.Close();
        }
    }
}
