/*
 * Defines the civility variant marked "T". Both constructors set IType to that value, and
 * CloneObject copies its columns.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>A Third Civility Entity</para>
    /// </summary>
    public class ThirdCivility : Civility
    {
        public const string ITypeCivility = "T";

        /// <summary>
        /// Default constructor
        /// </summary>
        public ThirdCivility()
        {
            IType = ThirdCivility.ITypeCivility;
        }

        /// <summary>
        /// Calls BeginBinding first, then sets IType. Because it is internal, only this assembly
        /// can use it.
        /// </summary>
        internal ThirdCivility(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = ThirdCivility.ITypeCivility;
        }

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public ThirdCivility CloneObject()
        {
            // Copies Id and the scalar civility columns, IType included, into a new instance.
            return new ThirdCivility()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                IType = IType,
                Code = Code,
                Name = Name
            };
        }
    }
}
