/*
 * COM-visible contracts for the error, fatal-error and warning objects and their collections, each
 * pinned to a fixed interface Guid. Warning and Warnings implement IWarning and IWarnings, and
 * each collection pairs an int Item and Count with L-prefixed variants typed for long or int.
 */
using System.Runtime.InteropServices;
using SolnoMex.Enumerations;

namespace SolnoMex.Classes.Inner_Object
{
	[Guid("109576ee-9f60-467a-9794-7125bd2be684")]
	[ComVisible(true)]
	public interface IErrorCode
	{
		string CurrentErrorCode
		{
			set;
		}
		/// <summary>
		/// SetResolution is write-only and typed TypeSolution, while GetResolution returns a plain
		/// int, so readers compare against the enum's numeric values.
		/// </summary>
		TypeSolution SetResolution
		{
			set;
		}
		int GetResolution();
		string Description
		{
			get;
		}
		string AllowableActions
		{
			get;
		}
	}

	[Guid("6de731fb-492b-41df-a172-94af830f1194")]
	[ComVisible(true)]
	public interface IErrorCodes
	{
		ErrorCode Item(string Error);
		int Count();
	}

	[Guid("0872b439-d41f-486d-86fa-1550f7f8bebb")]
	[ComVisible(true)]
	public interface IFatalError
	{
		string Param
		{
			get;
			set;
		}
		string Code
		{
			get;
			set;
		}
	}

	[Guid("41fa6cfe-e95f-4a47-abf2-2a4eef235388")]
	[ComVisible(true)]
	public interface IFatalErrors
	{
		FatalError Item(int Range);
		int Count
		{
			get;
		}
		FatalError LItem(long Range);
		long LCount();
	}

	[Guid("a217c1e8-7b9f-4287-9df2-5a67cf3eceb0")]
	[ComVisible(true)]
	public interface IWarning
	{
		string Code
		{
			get;
			set;
		}
		string Param
		{
			get;
			set;
		}
		bool IsRepaired
		{
			get;
		}
	}

	[Guid("fb2d382a-cc97-46d0-9a33-a3f2393eb4a4")]
	[ComVisible(true)]
	public interface IWarnings
	{
		Warning Item(int Range);
		int Count
		{
			get;
		}
		Warning LItem(int Range);
		long LCount
		{
			get;
		}
	}
}
