/*
 * Indexer over a contact's default IM addresses. A read gives the entry's Address under
 * (short)type, or null if there is none. A write creates the dictionary when it is null, then
 * changes the existing Address or adds a new default IMAddress for the parent.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class DefaultIMAddress
	{

		private Contact _parent;

		internal DefaultIMAddress(Contact parent)
		{
			_parent = parent; 
		}


		public string this[IMAddressType type]
		{
			get
			{
				System.Int16 key = (short)type;

				return _parent.DefaultIMAddresses != null && _parent.DefaultIMAddresses.ContainsKey(key)
					? _parent.DefaultIMAddresses[key].Address
					: null;
			}
			set
			{
				System.Int16 key = (short)type;

				if (_parent.DefaultIMAddresses == null)
				{
					_parent.DefaultIMAddresses = new Dictionary<Int16, IMAddress>();
				}
				if (_parent.DefaultIMAddresses.ContainsKey(key))
				{
					_parent.DefaultIMAddresses[key].Address = value;
				}
				else
				{
					IMAddress m = new IMAddress(_parent, value, type, true);
					_parent.DefaultIMAddresses.Add(key, m);
				}
			}
		}
	}
}
