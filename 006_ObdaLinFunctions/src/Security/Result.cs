/*
 * Carries the outcome of an OAuth operation to the host: IsSuccess starts false and ErrorMessage
 * starts as "", so a Result returned without being filled in reads as a failure with no message.
 */
namespace ObdaLin.Functions.Security;

using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.AutoDual)]
public class Result
{
    private bool isSuccess;

    public bool IsSuccess
    {
        [PreserveSig]
        get { return this.isSuccess; }
        set { this.isSuccess = value; }
    }

    private string errorMessage = "";

    public string ErrorMessage
    {
        [PreserveSig]
        get { return this.errorMessage; }
        set { this.errorMessage = value; }
    }

    private ErrorCode errorCode;

    public ErrorCode ErrorCode
    {
        [PreserveSig]
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
}
