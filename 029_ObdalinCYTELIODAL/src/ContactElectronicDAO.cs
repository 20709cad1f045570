using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Provides methods to manage <see cref="ContactElectronic"/> objects
    /// </summary>
    public class ContactElectronicDAO : ContactElectronicGenericDAO<ContactElectronic>
    {   
        /// <summary>
        /// Builds a default instance of <see cref="ContactElectronicDAO"/>
        /// </summary>
    	public ContactElectronicDAO() : base()
    	{
    	}
    }
}
