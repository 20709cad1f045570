/*
 * Token record for one provider: the access and refresh tokens, the lifetime in seconds from the
 * token response, and the computed expiry time. save and createProviderAccess store it as XML
 * encrypted with a passphrase through ToolSecurity.
 */
namespace ObdaLin.Functions.Security;

using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

[ClassInterface(ClassInterfaceType.AutoDual)]
public class providerAccess
{
    private string expires_in;
    private string expires_at;
    private string refresh_token;
    private string access_token;

    public string Expires_in
    {
        [PreserveSig]
        get { return this.expires_in; }
        [PreserveSig]
        set { this.expires_in = value; }
    }

    public string Expires_at
    {
        [PreserveSig]
        get { return this.expires_at; }
        [PreserveSig]
        set { this.expires_at = value; }
    }

    public string Refresh_token
    {
        [PreserveSig]
        get { return this.refresh_token; }
        [PreserveSig]
        set { this.refresh_token = value; }
    }

    public string Access_token
    {
        [PreserveSig]
        get { return this.access_token; }
        [PreserveSig]
        set { this.access_token = value; }
    }

    /// <summary>
    /// Serializes the four public properties to XML, encrypts the text with passPhrase and replaces
    /// the file's contents; the same passphrase is needed to read the file back.
    /// </summary>
    public void save(string path, string passPhrase)
    {
        using (var sww = new StringWriter())
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(this.GetType());
            serializer.Serialize(sww, this);
            System.IO.File.WriteAllText(path, ToolSecurity.EncryptString(sww.ToString(), passPhrase));
        }
    }

    /// <summary>
    /// Reverses save: reads the whole file, decrypts it with passPhrase and deserializes the XML
    /// into a new instance, leaving any property missing from the XML null.
    /// </summary>
    public static providerAccess createProviderAccess(string path, string passPhrase)
    {
        providerAccess tokenAccess = null;
        using (var sr = new StringReader(ToolSecurity.DecryptString(System.IO.File.ReadAllText(path), passPhrase)))
        {
            XmlSerializer ser = new XmlSerializer(typeof(providerAccess));
            tokenAccess = ser.Deserialize(sr) as providerAccess;
        }

        return tokenAccess;
    }
}
