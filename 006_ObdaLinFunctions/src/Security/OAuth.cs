/*
 * Runs an OAuth sign-in for a host program that calls in through COM and gets results back through
 * native function pointers. requestPermission turns the host's pointers into delegates and builds
 * the authorization URL from the provider settings. It opens that URL in a WebView2 wrapper placed
 * inside a new WinForms window. Each text the browser reports goes to askTokenInformation, which
 * takes the authorization code out of it, posts it to the token endpoint and hands the tokens to
 * the host. refreshToken makes the same kind of POST with a refresh token and no window, and the
 * file methods read and write token sets under a pass phrase.
 */
namespace ObdaLin.Functions.Security;

using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ObdaLin.Controls;

/// <summary>
/// AutoDual lets COM clients call the public methods below through a generated dual interface. Each
/// instance keeps the window, browser wrapper and host callbacks of one sign-in at a time, since
/// requestPermission overwrites those fields.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
public class OAuth
{ 
    /// <summary>
    /// Provider settings that load and createFile act on. Every URL and the authorization tag name
    /// are read from this object.
    /// </summary>
    private SecurityConfigFile securityConfigFile = new SecurityConfigFile();
    /// <summary>
    /// Created on first use by askServer and reused by later sign-ins until disposeWebBrowser
    /// releases it.
    /// </summary>
    private ObdaLin.Controls.WebbrowserWrapper webbrowserWrapper;
    
    [DllImport("user32.dll", SetLastError = true)]
    static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    
    public struct POINT
    {
        long x;
        long y;
    }
    
    /// <summary>
    /// Field order matches the Win32 RECT that GetWindowRect fills, so the struct keeps the default
    /// sequential layout.
    /// </summary>
    public struct RECT
    {
        public int Left;        // x position of upper-left corner
        public int Top;         // y position of upper-left corner
        public int Right;       // x position of lower-right corner
        public int Bottom;      // y position of lower-right corner
    }
    
    /// <summary>
    /// Fills the RECT with the outer bounds of a window in screen coordinates; requestPermission
    /// uses it to centre its form over the host window.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hwnd, ref RECT rectangle);
    
    [DllImport("user32.dll", EntryPoint = "ScreenToClient")]
    static extern bool ScreenToClient(IntPtr hWnd, ref POINT lpPoint);

    /// <summary>
    /// Year first and on a 24-hour clock, so every value has the same width and text order matches
    /// time order.
    /// </summary>
    const string DATE_FORMAT = "yyyy/MM/dd HH:mm:ss";
    
    [PreserveSig]
    public bool load(string passPhrase)
    {
        return securityConfigFile.load(passPhrase);
    }

    [PreserveSig]
    public bool createFile(string passPhrase)
    {
        return securityConfigFile.createFile(passPhrase);
    }

    [PreserveSig]
    public void addProviderAction(string strProvider, EmailPermission newemailPermission)
    {
        securityConfigFile.addProviderAction(strProvider, newemailPermission);
    }

    /// <summary>
    /// Returns the array exposed by the settings object as it stands, with no copy made here.
    /// </summary>
    [PreserveSig]
    public string[] getProviderList()
    {
        return securityConfigFile.ProviderList;
    }

    [PreserveSig]
    public EmailPermission getEmailPermission(string providerName)
    {
        return securityConfigFile.getEmailPermission(providerName);
    }

    /// <summary>
    /// The caller must pass a non-null providerAccess; on success the ref variable is replaced by
    /// the object read from the reply, not filled in place.
    /// </summary>
    [PreserveSig]
    public Result refreshToken(string applicationName, string providerServer, string token, ref providerAccess newproviderAccess)
    {
        Result result = new Result();

        if(securityConfigFile != null && newproviderAccess != null)
        {
            // Empty text here means the settings object could not build a refresh URL for this
            // provider, reported as ProviderNotFound.
            string FullUrl = securityConfigFile.createUrl(providerServer, applicationName, RequestType.RefreshToken, "", token);
            if (FullUrl != "")
            {
                // The URL is split at its first '?': the part before it is the endpoint and the
                // part after it becomes the form body. For "host/token?a=1&b=2" the request goes
                // to "host/token" with the 7-byte body "a=1&b=2".
                int questionMarkIndex = FullUrl.IndexOf("?");
                if (questionMarkIndex != -1)
                {
                    string postData = FullUrl.Substring(questionMarkIndex + 1);
                    byte[] data = System.Text.Encoding.ASCII.GetBytes(FullUrl.Substring(questionMarkIndex + 1));
                    WebRequest webrequest = WebRequest.Create(FullUrl.Substring(0, questionMarkIndex));
                    webrequest.Method = "POST";
                    webrequest.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength has to equal the number of bytes written below, so it is taken
                    // from the encoded array and not from the string.
                    webrequest.ContentLength = data.Length;
                    System.IO.StreamReader strmReadPOST = null;
                    try
                    {
                        using (Stream stream = webrequest.GetRequestStream())
                        {
                            stream.Write(data, 0, data.Length);
                            stream.Close();
                        }
                        using (var resultPOST = webrequest.GetResponse() as HttpWebResponse)
                        {
                            strmReadPOST = new System.IO.StreamReader(resultPOST.GetResponseStream());
                            string postResult = strmReadPOST.ReadToEnd();
                            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                            newproviderAccess = (providerAccess)serializer.Deserialize(new System.IO.StringReader(postResult), typeof(providerAccess));
                            // A reply without expires_in leaves the property null, not "", so both
                            // cases skip this branch and Expires_at is left as read.
                            if (!string.IsNullOrEmpty(newproviderAccess.Expires_in))
                            {
                                // Expiry is local time now plus expires_in seconds; a reply of
                                // "3600" received at 10:00:00 stores 11:00:00 of the same day in
                                // DATE_FORMAT.
                                DateTime dateExpired = DateTime.Now.AddSeconds(System.Convert.ToInt32(newproviderAccess.Expires_in));
                                newproviderAccess.Expires_at = dateExpired.ToString(DATE_FORMAT);
                            }
                            // The refresh token sent is put back into the result when the
                            // reply has none, so the caller keeps a usable refresh token.
                            if (string.IsNullOrEmpty(newproviderAccess.Refresh_token))
                            {
                                newproviderAccess.Refresh_token = token;
                            }
                           
                            strmReadPOST.Close();
                            result.IsSuccess = true;
                            return result;
                        }
                    }
                    catch (WebException webexception)
                    {
                        result.IsSuccess = false;
                        result.ErrorMessage = webexception.Message;
                        result.ErrorCode = ErrorCode.GettingToken;
                        return result;
                    }
                    finally
                    {
                        if(strmReadPOST != null)
                        {
                            strmReadPOST.Close();
                        }
                    }
                }
                // Reached only when the built URL has no '?', because the try block returns on
                // every other path.
                result.IsSuccess = false;
                result.ErrorMessage = "Malformated URL";
                result.ErrorCode = ErrorCode.MalFormated;
                
            }
            else
            {
                result.IsSuccess = false;
                result.ErrorMessage = "Provider not found"; 
                result.ErrorCode = ErrorCode.ProviderNotFound;
            }
        }
        else
        {
            result.IsSuccess = false;
            result.ErrorMessage = "no config file loaded"; 
            result.ErrorCode = ErrorCode.ConfigFileNotLoaded;
        }
        return result;
    }

    /// <summary>
    /// Returns a Result with no field set when value is null, the settings have no tag name, or the
    /// tag is not in value. Callers treat such a result as not successful, so a page without the
    /// code counts as a failed request in the navigation handler.
    /// </summary>
    private Result askTokenInformation(string value, string providerServer, string applicationName)
    {
        Result result = new Result();
        
        if(value != null)
        { 
            // An empty tag name means the provider has no known way to spot the code in the text,
            // and the method stops without touching the window.
            string tagAuthentificationEQ = securityConfigFile.getRequestAuthorizationTagName(providerServer);
            if (tagAuthentificationEQ != "")
            {
                tagAuthentificationEQ = tagAuthentificationEQ + "=";
                // The search ignores case and matches the tag anywhere in the text. With a tag
                // name of code and the text "state=1&code=abc", the code starts after "code=" and
                // ends at the next '&' or, as here, at the end, giving "abc".
                int codeIndex = value.IndexOf(tagAuthentificationEQ, StringComparison.OrdinalIgnoreCase);
                if (codeIndex != -1)
                {
                    // The window is hidden as soon as a code is found, before the token exchange,
                    // so the user no longer sees the provider's page.
                    m_webBrowserForm.Hide();
                    codeIndex = codeIndex + tagAuthentificationEQ.Length;
                    int endIndexFound = value.IndexOf("&", codeIndex);
                    if (endIndexFound == -1)
                    {
                        endIndexFound = value.Length;
                    }
                    string code = value.Substring(codeIndex, endIndexFound - codeIndex);
                    // Same split-at-'?' POST as in refreshToken, but with the authorization code
                    // in place of a refresh token.
                    string FullUrl = securityConfigFile.createUrl(providerServer, applicationName, RequestType.RequestToken, code);
                    if (!string.IsNullOrEmpty(FullUrl))
                    {
                        int questionMarkIndex = FullUrl.IndexOf("?");
                        if (questionMarkIndex != -1)
                        {
                            string postData = FullUrl.Substring(questionMarkIndex + 1);
                            byte[] data = Encoding.ASCII.GetBytes(FullUrl.Substring(questionMarkIndex + 1));
                            WebRequest webrequest = WebRequest.Create(FullUrl.Substring(0, questionMarkIndex));
                            webrequest.Method = "POST";
                            webrequest.ContentType = "application/x-www-form-urlencoded";
                            webrequest.ContentLength = data.Length;
                            System.IO.StreamReader strmReadPOST = null;
                            try
                            {
                                using (Stream stream = webrequest.GetRequestStream())
                                {
                                    stream.Write(data, 0, data.Length);
                                    stream.Close();
                                }
                                using (var resultPOST = webrequest.GetResponse() as HttpWebResponse)
                                {
                                    strmReadPOST = new System.IO.StreamReader(resultPOST.GetResponseStream());
                                    string postResult = strmReadPOST.ReadToEnd();
                                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                                    providerAccess newProviderAccess = (providerAccess)serializer.Deserialize(new System.IO.StringReader(postResult), typeof(providerAccess));
                                    
                                    // If the reply lacks expires_in, the property is null rather
                                    // than "". Both cases run the else branch.
                                    if (!string.IsNullOrEmpty(newProviderAccess.Expires_in))
                                    {
                                        DateTime dateExpired = DateTime.Now.AddSeconds(System.Convert.ToInt32(newProviderAccess.Expires_in));
                                        newProviderAccess.Expires_at = dateExpired.ToString(DATE_FORMAT);
                                    }
                                    else
                                    { 
                                        // An empty expiry string is what the host gets when the
                                        // provider gave no lifetime.
                                        newProviderAccess.Expires_at = ""; //token never expired !!
                                    }

                                    // The callback is a host function pointer. It is null after
                                    // the form closes and is never set when requestPermission got
                                    // 0, and the call is then skipped.
                                    mcallBackToken?.Invoke(newProviderAccess.Access_token, newProviderAccess.Refresh_token, newProviderAccess.Expires_at);
                                    
                                    strmReadPOST.Close();
                                    result.IsSuccess = true;
                                    
                                    return result;
                                }
                            }
                            catch (WebException webexception)
                            {
                                result.ErrorMessage = webexception.Message;
                                result.IsSuccess = false;
                                result.ErrorCode = ErrorCode.GettingToken;
                                return result;
                            }
                            finally
                            {
                                if(strmReadPOST != null)
                                {
                                    strmReadPOST.Close();
                                }
                            }
                        }
                    }
                    else
                    {
                        // When no token request URL can be built, the raw code goes to the host in
                        // the access token slot with empty refresh and expiry, and that counts as
                        // success.
                        mcallBackToken?.Invoke(code,"", "");
                        result.IsSuccess = true;
                    }
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// The three long arguments are native function pointers from the host and zero means none. A
    /// zero leaves any delegate kept from an earlier call in place, except for the token and error
    /// delegates that the close handler clears. parentHnwd is the host window used for centring and
    /// ownership.
    /// </summary>
    [PreserveSig]
    public Result requestPermission(string applicationName, string providerServer, long parentHnwd, double width, double height, long callBackToken, long callBackErrorRequest, long callBackClosehandle, bool modalWindow = false)
    {
        if(callBackToken != 0)
        { 
            // GetDelegateForFunctionPointer wraps the host pointer; the pointer must stay valid
            // and match the tokenReceived signature for as long as this field holds it.
            mcallBackToken = (tokenReceived)Marshal.GetDelegateForFunctionPointer(new System.IntPtr(callBackToken), typeof(tokenReceived));
        }
        if(callBackErrorRequest != 0)
        { 
            mcallBackErrorRequest = (errorRequest)Marshal.GetDelegateForFunctionPointer(new System.IntPtr(callBackErrorRequest), typeof(errorRequest));
        }
        if(callBackClosehandle != 0)
        { 
            mcloseCallBack = (closeCallBack)Marshal.GetDelegateForFunctionPointer(new System.IntPtr(callBackClosehandle), typeof(closeCallBack));
        }
        
        // Stays null until one of the branches below sets it. On the provider-not-found and
        // no-settings paths, only the message and code are set on the new Result.
        Result result = null;

        if(securityConfigFile != null)
        {
            // The authorization URL is opened in the browser as built, with no split at '?', since
            // the provider's page is shown and not posted to.
            string FullUrl = securityConfigFile.createUrl(providerServer, applicationName, RequestType.Authorization);

            if (FullUrl != "")
            {
                // The three lambdas must stay reachable while the browser holds their function
                // pointers, so they are kept in a field.
                ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callback = (string value) =>
                {
                    askTokenInformation(value, providerServer, applicationName);
                };   
                                
                //same event for fonction for managing the user cancel
                ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callback_errorRequest = new ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback((string value) =>
                {
                    askTokenInformation(value, providerServer, applicationName);
                });   

                // Reports failure to the host through the error delegate, which must have been
                // supplied by this or an earlier call for the call to work.
                ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callback_navigationStarting = new ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback((string value) =>
                {
                    if (value != null)
                    {
                        Result result_internal = askTokenInformation(value, providerServer, applicationName);
                        if(result_internal.IsSuccess == false)
                        {
                            m_webBrowserForm.Hide();
                            mcallBackErrorRequest(value);
                        }
                    }
                });         

                m_webBrowserForm = new Form();
                m_webBrowserForm.ShowIcon = false;
                m_webBrowserForm.Text = "";

                // Sizes are given as doubles by the host and cut to whole pixels for the client
                // area.
                m_webBrowserForm.ClientSize = new System.Drawing.Size((int)width, (int)height);
                RECT rct = new RECT();
                if (parentHnwd != 0)
                { 
                    GetWindowRect(new System.IntPtr(parentHnwd), ref rct);

                    m_webBrowserForm.StartPosition = FormStartPosition.Manual;
                    // Centres the form over the host window. With Left 100, Right 900 and width
                    // 400, x is 100 + (800 - 400) / 2 = 300. The cast applies before the halving
                    // of the vertical term, and Abs turns a negative top into a positive one, so
                    // Top 0, Bottom 200 and height 600 give 200 rather than -200.
                    m_webBrowserForm.Location = new System.Drawing.Point(rct.Left + (int)((rct.Right - rct.Left - width)/2), System.Math.Abs(rct.Top + (int)(rct.Bottom - rct.Top - height)/2));
                }

                m_browserCallbacks = new ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback[] { callback, callback_errorRequest, callback_navigationStarting };
                // The form's own handle is the browser's parent, so the page shows inside the new
                // form. The arguments bind by position, so callback_navigationStarting becomes fp1
                // and callback_errorRequest becomes fp2 inside askServer. The browser is set up
                // before the form is shown.
                result = askServer(FullUrl, m_webBrowserForm.Handle.ToInt64(), width, height, callback, callback_navigationStarting, callback_errorRequest);
                // If the host gave a close callback, clean-up is left to it, and it can call
                // disposeWebBrowser. Otherwise the handler releases the browser and the form
                // itself and clears the field.
                m_webBrowserForm.FormClosed += new FormClosedEventHandler((Object sender, FormClosedEventArgs e) =>
                {
                    //forward close event to do that the mcallBackToken function is destroyed
                    mcallBackToken = null;
                    mcallBackErrorRequest = null;
                
                    if(mcloseCallBack != null)
                    {
                        mcloseCallBack();
                    }
                    else
                    {
                        if(webbrowserWrapper != null)
                        {
                            disposeWebBrowser();
                        }
                        m_webBrowserForm.Dispose();
                        
                        m_webBrowserForm = null;
                    }
                });
                
                if (m_webBrowserForm != null)
                {
                    //set the parent windows
                    IWin32Window parentForm = null;
                    try 
                    {
                        // FromHandle gives null for a window not owned by a WinForms control in
                        // this process, such as a native host window or a zero handle. Such a
                        // parent takes the unowned branch below.
                        parentForm = System.Windows.Forms.Control.FromHandle(new System.IntPtr(parentHnwd));
                    }
                    catch
                    {
                    }
                    if(parentForm != null)
                    {
                        if (modalWindow == true)
                        {
                            // ShowDialog blocks until the form closes. The form may already be
                            // disposed and null by then, so BringToFront after it checks for null.
                            m_webBrowserForm.ShowDialog(parentForm);
                        }
                        else
                        {
                            m_webBrowserForm.Show(parentForm);
                        }
                    }
                    else
                    {
                        if (modalWindow == true)
                        {
                            m_webBrowserForm.ShowDialog(parentForm);
                        }
                        else
                        {
                            // Show returns at once, so result is handed back while the sign-in is
                            // still running and tokens arrive later through mcallBackToken.
                            m_webBrowserForm.Show();
                        }
                    }
                    
                    m_webBrowserForm?.BringToFront();
                }
                return result;
            }
            result = new Result();
            result.ErrorMessage = "Provider not found";
            result.ErrorCode = ErrorCode.ProviderNotFound;
        }
        else
        {
            result = new Result();
            result.ErrorMessage = "Configuration file not loaded"; 
            result.ErrorCode = ErrorCode.ConfigFileNotLoaded;
        }
        return result;
    }
    
    /// <summary>
    /// Host callbacks and the current window; all are shared by requestPermission, the browser
    /// lambdas and the close handler.
    /// </summary>
    tokenReceived mcallBackToken;
    errorRequest mcallBackErrorRequest;
    closeCallBack mcloseCallBack;
    Form m_webBrowserForm = null;
    /// <summary>
    /// Holds the browser callbacks for the lifetime of the sign-in so the garbage collector does
    /// not reclaim delegates whose function pointers the browser still calls.
    /// </summary>
    ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback[] m_browserCallbacks;
    
    /// <summary>
    /// Strings are marshalled as BSTR for the host. The third argument receives the Expires_at text
    /// in DATE_FORMAT, or an empty string when there is none.
    /// </summary>
    public delegate void tokenReceived([MarshalAs(UnmanagedType.BStr)]string access_token, [MarshalAs(UnmanagedType.BStr)]string refresh_token, [MarshalAs(UnmanagedType.BStr)]string expires_in);
    public delegate void errorRequest([MarshalAs(UnmanagedType.BStr)]string message);
    public delegate void closeCallBack();
    
    /// <summary>
    /// Builds the wrapper if needed, turns the callbacks into raw function pointers and loads the
    /// URL. Only callback must be non-null; a null for either of the other two is passed as a zero
    /// pointer.
    /// </summary>
    unsafe Result askServer(string urlToOpen, long parentHnwd, double width, double height, ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callback, ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callbackErrorFct, ObdaLin.Controls.WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback callbacknavigationStarting)
    {
        Result result = new Result();
        if(securityConfigFile != null)
        {
            if(webbrowserWrapper == null)
            {
                webbrowserWrapper = new ObdaLin.Controls.WebbrowserWrapper();
            }
            IntPtr fp = Marshal.GetFunctionPointerForDelegate(callback); 
            IntPtr fp1 = IntPtr.Zero;
            IntPtr fp2 = IntPtr.Zero;
            
            if(callbackErrorFct != null)
            {
                fp1 = Marshal.GetFunctionPointerForDelegate(callbackErrorFct);
            }
            if(callbacknavigationStarting != null)
            {
                fp2 = Marshal.GetFunctionPointerForDelegate(callbacknavigationStarting);
            }
            
            // ToPointer needs the unsafe context declared on the method. A false return from
            // Initialize stops before any navigation is tried.
            if(webbrowserWrapper.Initialize(parentHnwd, 0, 0, width, height, 0, 2, fp.ToPointer(), fp1.ToPointer(), fp2.ToPointer()) == true)
            {
                // ShowURL's result becomes the sign-in's success flag; the token itself only comes
                // later through the callbacks.
                result.IsSuccess = webbrowserWrapper.ShowURL(urlToOpen);
                if(result.IsSuccess == false)
                {
                    result.ErrorMessage = webbrowserWrapper.LastErrorMessage;
                    result.ErrorCode = ErrorCode.ShowingURL;
                }
            }
            else
            {
                result.IsSuccess = false;
                result.ErrorMessage = "Error while initializing webbrowser";
                result.ErrorCode = ErrorCode.IntializingWebBrowser;            
            }
        }
        else
        {
            result.IsSuccess = false;
            result.ErrorMessage = "Configuration file not initialized"; 
            result.ErrorCode = ErrorCode.ConfigFileNotLoaded;
        }
        return result;
    }
    
    /// <summary>
    /// Public so a host that supplied a close callback can release the browser itself. Calling it
    /// twice is harmless because the field is cleared and checked.
    /// </summary>
    public void disposeWebBrowser()
    {
        if(webbrowserWrapper != null)
        {
            webbrowserWrapper.Dispose();
            webbrowserWrapper = null;
        }
    }
    
    /// <summary>
    /// An empty path or a file that does not exist gives a new empty providerAccess rather than an
    /// error, so callers cannot tell a missing file from an empty token set. A null path also ends
    /// there, since File.Exists returns false for null.
    /// </summary>
    [PreserveSig]
    public providerAccess getTokenInFile(string filePath, string passPhrase)
    {   
        if(filePath != "")
        {
            if(System.IO.File.Exists(filePath))
            {
                return providerAccess.createProviderAccess(filePath, passPhrase);
            }
        }

        return new providerAccess();
    }

    /// <summary>
    /// Only the three token strings are stored; Expires_in stays unset, so expiry is kept as the
    /// absolute time text and not as a lifetime.
    /// </summary>
    [PreserveSig]
    public void saveTokenInFile(string filePath, string access_token, string refresh_token, string expired_at, string passPhrase)
    {
        providerAccess newProviderAccess = new providerAccess();
        newProviderAccess.Access_token = access_token;
        newProviderAccess.Refresh_token = refresh_token;
        newProviderAccess.Expires_at = expired_at;
        newProviderAccess.save(filePath, passPhrase);
    }
}
