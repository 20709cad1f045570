/*
 * Checks the standalone helper classes one at a time, each on fixed input with a known result:
 * IBAN checks and conversions, AES encryption, file-system helpers and the List collection, RTF
 * stripping, the PDF-signing licence check, and identity-card data read from a text file. No test
 * shares state with another.
 */
using System;
using System.IO;
using Xunit;

namespace NorlaLio.Tests
{
    public class ToolTests
    {
        [Fact]
        public void IbanChecksAndConversions()
        {
            IbanClass iban = new IbanClass();
            Assert.True(iban.IbanCheckValid("BE68 5390 0754 7034"));
            // The next two inputs differ from the valid one only in the check digits and in
            // length; both must be refused.
            Assert.False(iban.IbanCheckValid("BE69 5390 0754 7034"));
            Assert.False(iban.IbanCheckValid("BE68 5390 0754 70"));
            Assert.Equal("539", iban.ExtractBankCodeFromIban("BE68539007547034"));
            // With check digits 00 the extraction returns a marker text instead of a bank code.
            Assert.Equal("INVALID BANK NUMBER", iban.ExtractBankCodeFromIban("BE00539007547034"));
            Assert.Equal("IBAN: BE68 5390 0754 7034", iban.IbanWrittenFormat("BE68-5390-0754-7034"));
            // Spaces, dots, dashes and the "IBAN:" prefix are all dropped for the electronic form;
            // the written form groups by four after that prefix.
            Assert.Equal("BE68539007547034", iban.IbanElectronicFormat("IBAN: BE68 5390.0754-7034"));
            Assert.Equal("BE68539007547034", iban.BbanToIban("BE", "539-0075470-34"));
            // A BBAN with a wrong final check number, or the right one given with NL instead of
            // BE, gives an empty string.
            Assert.Equal("", iban.BbanToIban("BE", "539-0075470-35"));
            Assert.Equal("", iban.BbanToIban("NL", "539-0075470-34"));
        }

        [Fact]
        public void AesEncryptGivesTheEcbCipherText()
        {
            // 16 bytes of text give two ECB blocks (PKCS7 pads a whole block); the key decrypts them back.
            string result = new Decrypt().EncryptAes128ECB64("0123456789abcdef", "0123456789abcdef", "0000000000000000");
            byte[] cipher = Convert.FromBase64String(result);
            Assert.Equal(32, cipher.Length);
            // RijndaelManaged defaults to a 128-bit block and PKCS7 padding, so decrypting with
            // the same key strips the padding block; ECB ignores the IV.
            using (var aes = new System.Security.Cryptography.RijndaelManaged { Mode = System.Security.Cryptography.CipherMode.ECB })
            using (var dec = aes.CreateDecryptor(System.Text.Encoding.UTF8.GetBytes("0123456789abcdef"), new byte[16]))
                Assert.Equal("0123456789abcdef", System.Text.Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length)));
        }

        [Fact]
        public void IoHelpersAndList()
        {
            string dir = Path.Combine(Path.GetTempPath(), "norlalio-io-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            IOClass io = new IOClass();
            Assert.True(io.DirExist(dir));
            Assert.True(io.FileExist(Path.Combine(dir, "a.txt")));
            Assert.False(io.FileExist(Path.Combine(dir, "b.txt")));
            Assert.Single(io.GetFiles(dir));

            List list = new List();
            object x = new object();
            list.AddValue(x);
            list.AddValue("y");
            list.AddValue(x);
            // SearchAllValue returns a List with both entries of the same object; "y" is not
            // counted.
            Assert.Equal(2, list.SearchAllValue(x).Size());
            // Index 3 is past the three entries, and GetValue returns null for it.
            Assert.Null(list.GetValue(3));
            list.RemoveValueAt(0);
            // Removing index 0 shifts "y" down into its place.
            Assert.Equal("y", list.GetValue(0));
        }

        [Fact]
        public void RtfStripKeepsTheText()
        {
            RTF rtf = new RTF();
            Assert.Equal("plain", rtf.StripRTF("plain"));
            // The font-table group and the control words are removed; Trim drops whitespace left
            // around the text.
            Assert.Equal("Hello world", rtf.StripRTF(@"{\rtf1\ansi{\fonttbl\f0\fswiss Helvetica;}\f0\pard Hello {\b world}\par}").Trim());
        }

        [Fact]
        public void PdfSignLicenceCheckRefuses()
        {
            string pdf = Path.GetTempFileName();
            PdfSignClass sign = new PdfSignClass();
            sign.cPdfSignLicenceKey = "ANY-KEY";
            // This key fails the licence check; Sign then returns 1 and the file stays in place.
            Assert.False(sign.IsAppLicenceOk());
            Assert.Equal(1, sign.Sign(pdf, "cert.pfx", "pwd"));
            Assert.True(File.Exists(pdf));
        }

        [Fact]
        public void EidReadsTheCard()
        {
            string card = Path.GetTempFileName();
            File.WriteAllLines(card, new[] { "surname=Peeters", "firstnames=Jan", "first_letter_of_third_given_name=K", "national_number=85010112345", "address_zip=1000", "PHOTO_FILE:base64=" + Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 1, 2 }) });
            EidClass eid = new EidClass();
            // The card file holds name=value lines: the first names get the initial of the third
            // given name after a space, and the photo line is base64-decoded into bytes.
            eid.Init(card);
            Assert.Equal("", eid.ReadInfo());
            Assert.Equal("Peeters", eid.Name);
            Assert.Equal("Jan K", eid.FirstName);
            Assert.Equal("85010112345", eid.NationalNumber);
            Assert.Equal("1000", eid.ZIPCode);
            Assert.Equal(new byte[] { 0xFF, 0xD8, 1, 2 }, eid.Picture);

            File.WriteAllText(card, "");
            EidClass empty = new EidClass();
            empty.Init(card);
            // With an empty file, an absent key gives an empty string.
            Assert.Equal("", empty.GetData("surname"));
        }
    }
}
