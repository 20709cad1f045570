/*
 * Casts an AdvantageVM into the SDK Advantage product. It copies the flag and both codes, and
 * casts the integer environment to the Environment type.
 */
using Newtonsoft.Json;
using System;

namespace Obdalin.DataExchange
{
	public class Advantage : ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products.Advantage
	{
        public static explicit operator Advantage(AdvantageVM obj)
        {
            return new Advantage()
            {
				not_installed = obj.not_installed,
				validation_code = obj.validation_code,
				not_installed_code = obj.not_installed_code,
				environment = (Environment)obj.environment
			};
        }
    }
}
