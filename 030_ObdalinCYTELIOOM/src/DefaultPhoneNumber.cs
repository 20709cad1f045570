/*
 * Indexer over a contact's default phone numbers. A read returns the Number stored under
 * (short)type, or null when there is no dictionary or no entry. A write installs an empty
 * dictionary if needed, then updates the existing Number or adds a new default PhoneNumber for the
 * parent contact.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class DefaultPhoneNumber
	{

		private Contact _parent;

		internal DefaultPhoneNumber(Contact parent)
		{
			_parent = parent; 
		}


		public string this[PhoneNumberType type]
		{
			get
			{
				System.Int16 key = (short)type;

				return _parent.DefaultPhoneNumbers != null && _parent.DefaultPhoneNumbers.ContainsKey(key)
					? _parent.DefaultPhoneNumbers[key].Number
					: null;
			}
			set
			{
				System.Int16 key = (short)type;

				if (_parent.DefaultPhoneNumbers == null)
				{
					_parent.DefaultPhoneNumbers = new Dictionary<Int16, PhoneNumber>();
				}
				if (_parent.DefaultPhoneNumbers.ContainsKey(key))
				{
					_parent.DefaultPhoneNumbers[key].Number = value;
				}
				else
				{
					PhoneNumber m = new PhoneNumber(_parent, value, type, true);
					_parent.DefaultPhoneNumbers.Add(key, m);
				}
			}
		}
	}
}
