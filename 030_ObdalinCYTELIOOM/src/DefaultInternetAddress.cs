/*
 * Indexer over a contact's default internet addresses, one per InternetAddressType. A read returns
 * the Address stored under (short)type, or null when the dictionary or the key is missing. A write
 * first ensures the dictionary exists, then updates the Address or adds a new default
 * InternetAddress tied to the parent.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class DefaultInternetAddress
	{

		private Contact _parent;

		internal DefaultInternetAddress(Contact parent)
		{
			_parent = parent; 
		}


		public string this[InternetAddressType type]
		{
			get
			{
				System.Int16 key = (short)type;

				return _parent.DefaultInternetAddresses != null && _parent.DefaultInternetAddresses.ContainsKey(key)
					? _parent.DefaultInternetAddresses[key].Address
					: null;
			}
			set
			{
				System.Int16 key = (short)type;

				if (_parent.DefaultInternetAddresses == null)
				{
					_parent.DefaultInternetAddresses = new Dictionary<Int16, InternetAddress>();
				}
				if (_parent.DefaultInternetAddresses.ContainsKey(key))
				{
					_parent.DefaultInternetAddresses[key].Address = value;
				}
				else
				{
					InternetAddress m = new InternetAddress(_parent, value, type, true);
					_parent.DefaultInternetAddresses.Add(key, m);
				}
			}
		}
	}
}
