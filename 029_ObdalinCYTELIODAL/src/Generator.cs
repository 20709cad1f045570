using System;
using System.Linq;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Builds a GUID whose last six bytes hold the date and time, so ids made one after another
    /// sort in order under SQL Server's uniqueidentifier ordering.
    /// </summary>
    public class GuidCombGenerator : IIdentifierGenerator
    {
        public object Generate()
        {
            byte[] guidArray = Guid.NewGuid().ToByteArray();

            DateTime baseDate = new DateTime(1900, 1, 1);
            DateTime now = DateTime.Now;

            // Get the days and milliseconds which will be used to build the byte string 
            TimeSpan days = new TimeSpan(now.Ticks - baseDate.Ticks);
            TimeSpan timeOfDay = now.TimeOfDay;

            // Convert to a byte array 
            // Note that SQL Server is accurate to 1/300th of a second, so divide by 3.333333 
            byte[] daysArray = BitConverter.GetBytes(days.Days);
            // Time of day in units of about 3.33 ms; for example 12:00 is 43,200,000 ms, which
            // gives 12,960,001 units.
            byte[] timeArray = BitConverter.GetBytes((long)(timeOfDay.TotalMilliseconds / 3.333333));

            // Reverse the bytes to match SQL Servers ordering 
            Array.Reverse(daysArray);
            // BitConverter gives little-endian bytes; reversing puts the most significant byte
            // first.
            Array.Reverse(timeArray);

            // Copy the bytes into the guid 
            Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
            Array.Copy(timeArray, timeArray.Length - 4, guidArray, guidArray.Length - 4, 4);

            return new Guid(guidArray);
        }
    }

    public sealed class IdentifierGenerator
    {
        static object lockObj = new object();
        static volatile IIdentifierGenerator instance;

        private IdentifierGenerator() { }

        /// <summary>
        /// Lazy, double-checked creation; the field is volatile, so a thread never sees a
        /// half-built instance.
        /// </summary>
        static IIdentifierGenerator Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObj)
                    {
                        if (instance == null)
                        {
                            instance = new GuidCombGenerator();
                        }
                    }
                }
                return instance;
            }
        }
        public static Guid NewGuids()
        {
            return (Guid)Instance.Generate();
        }
    }
}
