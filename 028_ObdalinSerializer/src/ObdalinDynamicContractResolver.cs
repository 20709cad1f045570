using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Serializer
{
	internal class ObdalinDynamicContractResolver : DefaultContractResolver
	{
		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			IList<JsonProperty> prop = base.CreateProperties(type, memberSerialization);
			IList<JsonProperty> list = new List<JsonProperty>();

			// Properties passing every test keep their base order; if the base returns null, an
			// empty list is returned.
			if (prop != null)
				foreach (JsonProperty jsonProperty in prop)
				{
					// GetInterface matches by simple name, so any interface named like IObdalinOM
					// or IHasId in another namespace also excludes the property. The "Id" test is
					// case-sensitive and substring-based, so "Identifier" or "PaidAmount" is
					// dropped too.
					if (jsonProperty.PropertyType.GetInterface(typeof(IObdalinOM).Name) == null &&
					    jsonProperty.PropertyType.GetInterface(typeof(IHasId).Name) == null &&
					    jsonProperty.PropertyName != "LanguagesReporting" &&
					    jsonProperty.PropertyName != "LanguagesThird" &&
					    jsonProperty.PropertyName != "LanguagesVat"&&
					    !jsonProperty.PropertyName.Contains("Id"))
						list.Add(jsonProperty);
				}

			return list;
		}
	}
}
