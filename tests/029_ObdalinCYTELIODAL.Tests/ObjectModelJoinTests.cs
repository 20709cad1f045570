using System.Reflection;
using Xunit;
using OM = Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Tests
{
    /// <summary>
    /// The object model finds this assembly's data provider by name for its lazy loading.
    /// </summary>
    public class ObjectModelJoinTests
    {
        [Fact]
        public void ObjectModel_LoadsTheDalDataProviderByName()
        {
            MethodInfo getInstance = typeof(OM.BaseOM).Assembly
                .GetType("Obdalin.CYTELIO.OM.DataProviderUtilities")
                .GetMethod("GetDataProviderInstance", BindingFlags.Static | BindingFlags.NonPublic);

            object provider = getInstance.Invoke(null, null);

            Assert.NotNull(provider);
            Assert.Equal(typeof(DataProvider), provider.GetType());
        }
    }
}
