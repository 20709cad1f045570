/*
 * Holds the database version pair, the original and current version strings, plus an upgrade-lock
 * flag, each written through SetProperty with its Names key. It has no navigation properties, so
 * CloneObject copies everything and GetSubCodes has nothing to return.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    [Serializable]
    public class Global : BaseOM, IHasId, IObdalinGlobal
    {
        #region Fields

        /// <summary>
        /// Both versions are kept as strings, so this class performs no version parsing or
        /// comparison.
        /// </summary>
        private string _dBOrigVersion;
        private string _dBCurrVersion;
        private bool _isUpgradeLocked;

        #endregion //Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets dBOrigVersion
        /// </summary>
        public virtual string DBOrigVersion
        {
            get { return _dBOrigVersion; }

            set { SetProperty(ref _dBOrigVersion, Names.DBOrigVersion, value); }
        }

        /// <summary>
        /// Gets or sets dBCurrVersion
        /// </summary>
        public virtual string DBCurrVersion
        {
            get { return _dBCurrVersion; }

            set { SetProperty(ref _dBCurrVersion, Names.DBCurrVersion, value); }
        }

        /// <summary>
        /// Gets or sets isUpgradeLocked
        /// </summary>
        public virtual bool IsUpgradeLocked
        {
            get { return _isUpgradeLocked; }

            set { SetProperty(ref _isUpgradeLocked, Names.IsUpgradeLocked, value); }
        }

        /// <summary>
        /// Mandatory fields (use for EntLib validation)
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {

            get
            {
                // Both version strings are required; IsUpgradeLocked is a bool and is not listed.
                return new List<MandatoryField>()
                    {
                        new MandatoryField(Names.DBOrigVersion,typeof(string),"")
                        , new MandatoryField(Names.DBCurrVersion,typeof(string),"")

                };
            }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Create object clone
        /// </summary>
        public Global CloneObject()
        {
            // Copies Id and all three values; with no related objects, nothing is left for the
            // clone to bind later.
            return new Global()
              {
                  Id = this.Id
                 , DBOrigVersion = this.DBOrigVersion
                 , DBCurrVersion = this.DBCurrVersion
                 , IsUpgradeLocked = this.IsUpgradeLocked
              };
        }

        /// <summary>
        /// Get Sub-Entity code list
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary, so callers of GetSubCodes on this type
            // must handle a null result.
            return null;
        }

        #endregion //Public Methods

        #region Names

        /// <summary>
        /// Defines property names for Global
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Id
            /// </summary>
            public static string Id { get { return "Id"; } } 

            /// <summary>
            /// DBOrigVersion
            /// </summary>
            public static string DBOrigVersion { get { return "DBOrigVersion"; } } 

            /// <summary>
            /// DBCurrVersion
            /// </summary>
            public static string DBCurrVersion { get { return "DBCurrVersion"; } } 

            /// <summary>
            /// IsUpgradeLocked
            /// </summary>
            public static string IsUpgradeLocked { get { return "IsUpgradeLocked"; } } 

        }

        #endregion //Names
    }
}
