using User = ObdaLin.Connect.SDK.Client.OM.Company.User;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace PrivoMex
{
    /// <summary>
    /// COM-visible with an AutoDual class interface, so scripting clients bind to members by name
    /// and by layout. Reordering, renaming or removing public members changes what existing clients
    /// see. Every accessor and method below carries PreserveSig, and new ones should follow the
    /// same pattern.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E12F62BF-B943-4014-BB46-9AA90B777EAB")]
    public class UserCOM
    {
        /// <summary>
        /// Stays 0 when the object is created through the parameterless COM constructor and never
        /// filled.
        /// </summary>
        private int _id;
        /// <summary>
        /// Identifier of the user
        /// </summary>
        public int id
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _id; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _id = value; }
        }
        /// <summary>
        /// Identifier of the objet as string
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String idToString()
        {
            // Goes through Tools.NullableToString so scripts receive the identifier as text, in
            // the same form as other objects that expose a ToString helper.
            return Tools.NullableToString(_id);
        }

        private String _name;
        /// <summary>
        /// Name of user 
        /// </summary>
        public String name
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _name = value; }
        }

        private String _email;
        /// <summary>
        /// Email of the user
        /// </summary>
        public String email
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _email; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _email = value; }
        }

        /// <summary>
        /// Kept apart from email, so the two values can differ once both are filled.
        /// </summary>
        private String _initial_email;
        /// <summary>
        /// Email of the user
        /// </summary>
        public String initial_email
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _initial_email; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _initial_email = value; }
        }

        private String _picture;
        /// <summary>
        /// Full url to user's profile picture
        /// </summary>
        public String picture
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _picture; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _picture = value; }
        }
        private String _media;
        /// <summary>
        /// Image media object name
        /// </summary>
        public String media
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _media; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _media = value; }
        }

        private String _first_name;
        /// <summary>
        /// First name of the user
        /// </summary>
        public String first_name
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _first_name; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _first_name = value; }
        }

        private String _last_name;
        /// <summary>
        /// Last name of the user
        /// </summary>
        public String last_name
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _last_name; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _last_name = value; }
        }

        private String _language;
        /// <summary>
        /// Language of the first language of the browser
        /// </summary>
        public String language
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _language; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _language = value; }
        }

        private Boolean _force_refresh;
        /// <summary>
        /// True if the password was reset after the last connection
        /// </summary>
        public Boolean force_refresh
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _force_refresh; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _force_refresh = value; }
        }

        /// <summary>
        /// False here only means the information is missing; is_managed tells whether this flag can
        /// be relied on.
        /// </summary>
        private Boolean _is_disabled;
        /// <summary>
        /// True if the User have been disabled by the Firm
        /// Note: if is_disabled is not true, it does not mean that the user is enabled
        /// But that we do not have the information.
        /// To know if is_enabled is precise, use is_managed
        /// </summary>
        public Boolean is_disabled
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _is_disabled; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _is_disabled = value; }
        }

        private Boolean _is_accountant;

        /// <summary>
        /// Defines if user is an accountant
        /// </summary>
        public Boolean is_accountant
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _is_accountant; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _is_accountant = value; }
        }

        /// <summary>
        /// Read together with is_disabled, as the note on that property explains.
        /// </summary>
        private Boolean _is_managed;
        /// <summary>
        /// True if the user rights are managed by the firm
        /// Note: it can happen that someone is disabled because he is not in the list of users
        /// that are managed by the firm
        /// </summary>
        public Boolean is_managed
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _is_managed; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _is_managed = value; }
        }

        /// <summary>
        /// After the internal constructor this is never null. Objects built through the COM
        /// constructor keep null until a script sets it.
        /// </summary>
        private String[] _roles;
        /// <summary>
        /// List of roles the user has
        /// </summary>
        public String[] roles
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _roles; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _roles = value; }
        }
        /// <summary>
        /// Array of String of the roles the user has. Method for the TaskScript
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM RolesArray()
        {
            // The String[] is assigned to object[] through array covariance, so the same array is
            // handed over without a copy. If roles is null, ArrayCOM receives null.
            return new ArrayCOM(roles);
        }

        /// <summary>
        /// Same rule as roles: the internal constructor replaces null with an empty array, while
        /// the COM constructor leaves it null.
        /// </summary>
        private String[] _permissions;
        /// <summary>
        /// List of permissions the user has
        /// </summary>
        public String[] permissions
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _permissions; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _permissions = value; }
        }
        /// <summary>
        /// Array of String of the permissions the user has. Method for the TaskScript
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM Permissions()
        {
            // Same covariant conversion as RolesArray, with no copy; a null permissions array
            // reaches ArrayCOM as null.
            return new ArrayCOM(permissions);
        }

        /// <summary>
        /// COM constructor
        /// </summary>
        public UserCOM() { }
        /// <summary>
        /// Create the object UserCOM from the object ObdaLin.Connect.SDK.Client.OM.Company.User .
        /// </summary>
        /// <param name="user">Object where we took the information</param>
        internal UserCOM(User user)
        {
            // Runs first so the list handling below overwrites whatever the generic copy set for
            // roles and permissions.
            Tools.CopyOmToCom(this, user);
            // A missing list becomes an empty array, so scripts can iterate or count without
            // checking for null.
            if (user.roles == null)
            {
                roles = new String[0];
            }
            else
            {
                // ToArray takes a snapshot, so later changes to the source list do not show in
                // this object.
                roles = user.roles.ToArray();
            }
            if (user.permissions == null)
            {
                permissions = new String[0];
            }
            else
            {
                permissions = user.permissions.ToArray();
            }
        }
    }
}
