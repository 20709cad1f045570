/*
 * Bundles a user, a license and a contact with an optional expiration time.
 */
using System;

namespace PrineRex.OM
{
    public class Profile
    {
        public DateTime? expiration_time;
        public User user;
        public License license;
        public Contact contact;
    }
}
