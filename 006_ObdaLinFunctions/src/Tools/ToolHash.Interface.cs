/*
 * Defines choices of hash algorithm and input kind, plus a COM-visible interface exposing those
 * settings, a file path and a DoHash call returning a string.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Functions.Tools;
using enums = ObdaLin.Functions.Tools;
using System.Security.Cryptography;

namespace ObdaLin.Functions.Tools
{
	public enum HashAlgo
	{
		MD5 = 1,
		SHA1 = 2,
		SHA256 = 3,
		SHA512 = 4
	}

	public enum HashMethod
	{
		STRING = 1,
		FILE = 2
	}

	[ComVisibleAttribute(true)]
	[GuidAttribute("7507BDCE-7E39-42A8-BF71-312FB6134BA2")]
	public interface _ToolHash
	{

		/// <summary>
		/// PreserveSig keeps the COM signature as written, so the string is returned directly
		/// rather than through an HRESULT.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		string DoHash();

		HashAlgo HashAlgo { get; set; }
		HashMethod HashMethod { get; set; }
		string HashFile { get; set; }
	}
}
