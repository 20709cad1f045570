// Example for 028 Serializer: the caller's part (as the entity services do): customers built in memory from the
// command line are written to JSON with their third, then read back into entities (no DAL session, so no look-up).
// Usage: Obdalin.Serializer.Example.exe [CODE=Name ...]
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.Serializer;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
            args = new[] { "C001=Alpha Trading", "C002=Beta Services" };
        var customers = new List<BaseOM>();
        foreach (string arg in args)
        {
            string[] parts = arg.Split(new[] { '=' }, 2);
            var customer = new Customer { Code = parts[0], Third = new Third { Code = parts[0], Name = parts.Length > 1 ? parts[1] : "" } };
            customer.Id = Guid.NewGuid();
            customers.Add(customer);
        }

        string json = ObdalinConverter.FromListObdalinOBjectToJson(customers, false, 2);
        Console.WriteLine("to JSON: " + json);
        foreach (BaseOM entity in customers)
        {
            var back = (Customer)ObdalinConverter.FromJsonToObdalinObject(ObdalinConverter.FromObdalinObjectToJson(entity, true, 2), typeof(Customer));
            Console.WriteLine("back: " + back.Code + " " + back.Id + " third " + back.Third.Code + " \"" + back.Third.Name + "\"");
        }
        return 0;
    }
}
