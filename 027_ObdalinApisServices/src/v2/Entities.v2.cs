using Obdalin.Apis.Services.v2;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.ObdalinBase;
using Obdalin.CYTELIO.OM.ObdalinBase.Ana;
using Obdalin.CYTELIO.Managers;
using Obdalin.CYTELIO.Configuration;
using Obdalin.Serializer;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using ObdalinSage.Apis.Services;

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
