using System;

namespace Obdalin.CYTELIO.DAL
{
	//State 19016 - Copy GL Account / missing accounts
	public class CopyGLAccountException : Exception
	{
		/// <summary>
		/// Carries no message. Callers recognise it by its type.
		/// </summary>
		public CopyGLAccountException() : base() { }
	}
}
