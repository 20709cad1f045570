/*
 * A List that also carries a Cursor for paging.
 */
using System;
using System.Collections.Generic;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Array<T> : List<T>
	{
		public Cursor Cursor;
	}
}
