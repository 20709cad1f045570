/*
 * Records one user session: the owning user, an active flag, a creation time, a last context held
 * as a byte array, and a termination time and reason. Unlike the other classes here it declares no
 * version or audit interfaces, and its Created is a non-nullable DateTime. Only User_Id is
 * mandatory, the User object is bound lazily from it, and GetSubCodes returns null.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Session : BaseOM, IHasId, IObdalinGlobal
    {
        #region Fields
        private Guid _user_Id;
        private bool _active;
        private DateTime _created;
        private byte[] _lastContext;
        /// <summary>
        /// Nullable, so null marks a session with no termination time recorded.
        /// </summary>
        private DateTime? _terminated;
        private string _terminatedReason;
        private User _user;
        #endregion

        #region Bindings
        #endregion

        #region NameResolver
        /// <summary>
        /// Hides the Names of BaseOM. These strings key SetProperty and the mandatory field entry.
        /// </summary>
        public new class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string User_Id
            {
                get { return "User_Id"; }
            }

            public static string Active
            {
                get { return "Active"; }
            }

            public static string Created
            {
                get { return "Created"; }
            }

            public static string LastContext
            {
                get { return "LastContext"; }
            }

            public static string Terminated
            {
                get { return "Terminated"; }
            }

            public static string TerminatedReason
            {
                get { return "TerminatedReason"; }
            }

            public static string User
            {
                get { return "User"; }
            }
        }
        #endregion

        #region Properties
        public virtual Guid User_Id
        {
            get { return _user_Id; }
            set { SetProperty(ref _user_Id, Names.User_Id, value); }
        }

        public virtual bool Active
        {
            get { return _active; }
            set { SetProperty(ref _active, Names.Active, value); }
        }

        public virtual DateTime Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        public virtual byte[] LastContext
        {
            get { return _lastContext; }
            set { SetProperty(ref _lastContext, Names.LastContext, value); }
        }

        public virtual DateTime? Terminated
        {
            get { return _terminated; }
            set { SetProperty(ref _terminated, Names.Terminated, value); }
        }

        public virtual string TerminatedReason
        {
            get { return _terminatedReason; }
            set { SetProperty(ref _terminatedReason, Names.TerminatedReason, value); }
        }

        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("User_Id", typeof(Guid), "User")
                };
            }
        }
        #endregion

        #region References
        [DbIgnore]
        [MetaInfo(PropertyName = "User", ColumnId = "User_Id", PropertyType = "User")]
        public User User
        {
            // Loads the User whose Id equals User_Id into _user. The setter writes the assigned
            // user's id back through the lambda, which keeps the key and the object in step.
            get { return Bind(ref _user, User_Id, false); }
            set { Set(ref _user, value, (Guid p) => User_Id = p, false); }
        } 
        #endregion

        #region Functions
        public Session CloneObject()
        {
            // Copies Id and all scalars, LastContext included, but not the cached User, which the
            // clone rebinds from User_Id.
            return new Session
            {
                Id = this.Id,
                User_Id = this.User_Id,
                Active = this.Active,
                Created = this.Created,
                LastContext = this.LastContext,
                Terminated = this.Terminated,
                TerminatedReason = this.TerminatedReason
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null instead of a dictionary, so callers must handle null.
            return null;
        }
        #endregion
    }
}
