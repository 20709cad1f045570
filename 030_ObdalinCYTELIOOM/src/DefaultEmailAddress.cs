/*
 * Indexer over a contact's default email addresses, one per EmailAddressType. A read returns the
 * Address of the entry keyed by (short)type, or null when the dictionary or the entry is missing.
 * A write creates the dictionary if needed, then updates that entry or adds a new default
 * EmailAddress.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class DefaultEmailAddress
	{

		private Contact _parent;

		internal DefaultEmailAddress(Contact parent)
		{
			_parent = parent; 
		}


		public string this[EmailAddressType type]
		{
			get
			{
				System.Int16 key = (short)type;

				return _parent.DefaultEmailAddresses != null && _parent.DefaultEmailAddresses.ContainsKey(key)
					? _parent.DefaultEmailAddresses[key].Address
					: null;
			}
			set
			{
				System.Int16 key = (short)type;

				if (_parent.DefaultEmailAddresses == null)
				{
					_parent.DefaultEmailAddresses = new Dictionary<Int16, EmailAddress>();
				}
				if (_parent.DefaultEmailAddresses.ContainsKey(key))
				{
					_parent.DefaultEmailAddresses[key].Address = value;
				}
				else
				{
					EmailAddress m = new EmailAddress(_parent, value, type, true);
					_parent.DefaultEmailAddresses.Add(key, m);
				}
			}
		}
	}
}
