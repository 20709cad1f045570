/*
 * Exposes entity operations for one folder by passing the user credential and folder code to the
 * BaseEntities constructor. It adds no members of its own.
 */
using Obdalin.Apis.Services.v2;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.Serializer;
using static System.Runtime.CompilerServices.RuntimeHelpers;

namespace Obdalin.Apis.Services.v2
{
    public class EntitiesServices : BaseEntities
    {

        #region Setup and manage instance

        public EntitiesServices(UserCredential services, string folderCode) : base(services, folderCode)
		{
		}
		#endregion
	}
}
