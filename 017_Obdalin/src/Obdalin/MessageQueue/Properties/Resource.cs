/*
 * Reads the embedded icon files as byte arrays. Each property access reads the resource stream
 * again, so every call returns a new array.
 */
using System;
using System.IO;

namespace Obdalin.MessageQueue.Properties
{
    /// <summary>
    /// The icons embedded in the assembly (Properties/*.ico)
    /// </summary>
    internal static class Resource
    {
        internal static byte[] wb_compta_256px
        {
            get { return Get("wb_compta_256px.ico"); }
        }

        internal static byte[] wb_digit_256px
        {
            get { return Get("wb_digit_256px.ico"); }
        }

        private static byte[] Get(string name)
        {
            // The manifest name is the namespace prefix followed by the file name, e.g.
            // Obdalin.MessageQueue.Properties.wb_digit_256px.ico.
            using (Stream stream = typeof(Resource).Assembly.GetManifestResourceStream("Obdalin.MessageQueue.Properties." + name))
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
