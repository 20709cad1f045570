/*
 * Pairs two Amount objects, one positive and one negative, behind a COM-visible interface.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("559D8B2B-CBE2-4CDD-97FA-149CCECEEC69")]
    public interface IDeposit
    { 
         Amount positive { get; set; }
         Amount negative { get; set; } 
    }
     
     [ComVisible(true)]
    [Guid("67E8E085-5F4E-4F8D-865F-3B1E73AA2493")]
    public class Deposit : IDeposit
    {
        /// <summary>
        /// Both start as fresh Amount objects, so a new Deposit can be filled through
        /// positive.value or negative.value without first creating them.
        /// </summary>
        private Amount _positive = new Amount();
        private Amount _negative = new Amount();
        public Amount positive { get { return _positive; } set { _positive = value; } }
        public Amount negative { get { return _negative; } set { _negative = value; } }
    }
}
