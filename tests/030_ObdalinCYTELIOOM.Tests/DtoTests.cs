/*
 * Checks that a list of validation message objects survives an XmlSerializer round trip with its
 * table, column, value and error type intact. RoundTrip serializes into a memory stream, rewinds
 * it and deserializes it, so the test sees only what the XML carries.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM.DTO;
using Xunit;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// Validation messages travel as XML from the migration checks to their callers.
    /// </summary>
    public class DtoTests
    {
        private static T RoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, value);
                // Rewinding is required because Serialize leaves the position at the end, and
                // Deserialize would then find no root element and fail.
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

        [Fact]
        public void Validation_messages_keep_their_table_column_value_and_error_type()
        {
            var messages = RoundTrip(new List<MVO>
            {
                new MVO { Table = "ACF", Column = "Number", Value = "400000", ErrorType = MET.Duplication, Description = "twice" },
            });

            var m = Assert.Single(messages);
            Assert.Equal("ACF", m.Table);
            Assert.Equal("Number", m.Column);
            Assert.Equal("400000", m.Value);
            Assert.Equal(MET.Duplication, m.ErrorType);
        }
    }
}
