/*
 * Reads and writes byte arrays as JSON arrays of integers, one element per byte, and CanConvert
 * selects it for byte[] and SqlBinary. Reading accepts a null or start-array token and skips
 * comments inside the array. Writing emits null for a null value or for any SqlBinary.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace Obdalin.Serializer
{
    /// <summary>
    /// Serializer converter for some specific primitive types
    /// </summary>
    internal class ObdalinGenericSpecialTypeConverter : JsonConverter
    {
        /// <summary>
        /// Determine whether the type is handled by this converter
        /// </summary>
        /// <param name="objectType">Type of C# class</param>
        /// <returns>True for byte arrays and SqlBinary</returns>
        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(byte[]) || objectType == typeof(System.Data.SqlTypes.SqlBinary))
            {
                return true;
            }

            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes SqlBinary.Null for a SqlBinary target, because that struct
            // cannot hold a null reference, and becomes a null reference for byte[].
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(System.Data.SqlTypes.SqlBinary) ? (object)System.Data.SqlTypes.SqlBinary.Null : null;
            }

            // Any token other than an array start is refused here, for example a base64 string.
            if (reader.TokenType != JsonToken.StartArray)
            {
                throw new Exception(string.Format("Unexpected token parsing binary. Expected StartArray, got {0}.", reader.TokenType));
            }

            var bytes = new List<byte>();

            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.Integer:
                        // Convert.ToByte throws OverflowException for integers outside 0 to 255,
                        // such as 256 or -1, so one out-of-range element fails the whole read.
                        bytes.Add(Convert.ToByte(reader.Value));
                        break;
                    case JsonToken.EndArray:
                        return bytes.ToArray();
                    case JsonToken.Comment:
                        // skip
                        break;
                    default:
                        throw new Exception(string.Format("Unexpected token when reading bytes: {0}", reader.TokenType));
                }
            }

            // Reached only when the reader runs out before the closing bracket, that is, when the
            // array is truncated.
            throw new Exception("Unexpected end when reading bytes.");

        }

        /// <summary>
        /// Write byte array to JSON
        /// </summary>
        /// <param name="writer">JSON writer</param>
        /// <param name="value">Object instance</param>
        /// <param name="serializer">JSON serializer</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Every SqlBinary, whether or not it holds data, is written as null, and it reads back
            // as SqlBinary.Null.
            if (value == null || value is System.Data.SqlTypes.SqlBinary)
            {
                writer.WriteNull();
                return;
            }

            var bytes = (byte[])value;
            writer.WriteStartArray();
           
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is written as its own integer, so the bytes 1 and 255 become [1,255]
                // rather than a base64 string.
                writer.WriteValue(bytes[i]);
            }

            writer.WriteEndArray();
        }
    }
}
