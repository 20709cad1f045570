/*
 * Maps types to names when writing and back when reading: writing records the full assembly name,
 * and reading resolves with only the simple name, so version and key need not match.
 */
using Newtonsoft.Json;
using System;

namespace Obdalin.Serializer
{
    public class TypeAssemblyBinder : System.Runtime.Serialization.SerializationBinder
    {

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            var fullAssemblyName = serializedType.Assembly.FullName;
            assemblyName = fullAssemblyName;
            typeName = serializedType.FullName;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The text before the first comma is the simple name; Type.GetType returns null when
            // the type cannot be found.
            var name = assemblyName.Split(',')[0];

            return System.Type.GetType(typeName + "," + name);
        }
    }
}
