/*
 * Logged-in user's profile; id and is_accountant are non-nullable, so when missing from the JSON
 * they read as 0 and false.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Current logged profile
    /// </summary>
    public class Profile
    {
        public int id;
        public string name;
        public string email;
        public string first_name;
        public string last_name;
        public string language;
        public string[] roles;
        public string[] permissions;
        public bool is_accountant;
    }
}
