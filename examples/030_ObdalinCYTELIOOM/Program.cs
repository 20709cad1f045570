using System;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Example
{
    /// <summary>
    /// Uses the entity model the way the DAL's callers do, without a database: builds entities,
    /// a query condition, a user password and a copy. Lazy loads and saves need the DAL (029).
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // An entity and its change tracking
            var journal = new Journal { Code = "VEN", Name = "Sales" };
            Console.WriteLine("Journal changes: " + string.Join(", ", journal.UpdatedProperties));

            // "Code = 'VEN' and Modified > now - 30 days", as handed to the DAL
            var condition = ConditionExpress.And(
                ConditionExpress.Eq(Journal.Names.Code, "VEN"),
                ConditionExpress.Gt(Journal.Names.Modified, ProjectionsExpress.DateAdd(DatepartEx.Day, -30, ProjectionsExpress.Now())));
            Console.WriteLine("Condition: " + Describe(condition));

            // A reset password, hashed with the licence code and the login
            var user = new User { Login = "jdoe", Licence = new Licence { Code = "L042" } };
            user.ResetPassword("Secret1");
            Console.WriteLine("User " + user.Login + " password hash: " + user.Password);

            // A copy keeps the stored values
            var token = new LicenceToken { ComputerName = "PC1", Checksum = "abc" };
            var copy = token.CloneObject();
            Console.WriteLine("Token copy: " + copy.ComputerName + " " + copy.Checksum);

            // What the model asks before a save
            foreach (var field in new Customer().MandatoryField)
                Console.WriteLine("Customer needs " + field.FieldName + " (" + field.FieldType.Name + ")");
        }

        private static string Describe(ConditionExpress c)
        {
            if (c.Operator == OperatorExpress.And || c.Operator == OperatorExpress.Or)
                return "(" + Describe((ConditionExpress)c.Values[0]) + " " + c.Operator + " " + Describe((ConditionExpress)c.Values[1]) + ")";
            var value = c.Values == null ? "" : c.Values[0] is ProjectionsExpress p ? Describe(p) : "'" + c.Values[0] + "'";
            return c.PropertyName + " " + c.Operator + " " + value;
        }

        private static string Describe(ProjectionsExpress p)
        {
            return p.Values == null ? p.Operator + "()" : p.Operator + "(" + p.Values[0] + ", " + p.Values[1] + ", " + Describe((ProjectionsExpress)p.Values[2]) + ")";
        }
    }
}
