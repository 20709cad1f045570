/*
 * Loads assemblies into an ArrayList and creates instances from them by position. Deriving from
 * MarshalByRefObject lets code in another AppDomain use it through a proxy.
 */
using System;
using System.Collections;

namespace NorlaLio
{ 
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/bb968787.aspx
    /// </summary>
    internal class LoaderClass : MarshalByRefObject
    {
        private ArrayList assemblies;

        public LoaderClass()
        {
            assemblies = new ArrayList();
        }

        public void LoadFile(string assembly)
        {
            assemblies.Add(System.Reflection.Assembly.LoadFile(assembly));
        }

        public void Load(string assembly)
        {
            assemblies.Add(System.Reflection.Assembly.Load(assembly));
        }


        /// <summary>
        /// The index follows load order, so the first LoadFile or Load call is 0. The type name is
        /// matched ignoring case.
        /// </summary>
        public object CreateInstanceOf(int index, string typeName)
        {
            return ((System.Reflection.Assembly)assemblies[index]).CreateInstance(typeName, true);
        }
    }

}
