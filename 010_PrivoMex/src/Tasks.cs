using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace PrivoMex
{
#if COMVISIBLE
    [
        Guid("4A541AE0-EDD4-44C9-B307-A613A44BCD6F"),
        ComVisible(true)
    ]
#else
    [
        Guid("4A541AE0-EDD4-44C9-B307-A613A44BCD6F"),
        ComVisible(false)
    ]
#endif
    public class Tasks : ITasks
    {
        public List<Task> data { get; set; }

        public Tasks()
        {
            data = new List<Task>();
            data.Clear();
        }
        public Task Item(int Range)
        {
            Task result = new Task();
            if (Range < data.Count)
            {
                result = data[Range];
            }
            return result;
        }

        public int Count()
        {
            return data.Count;
        }

        public void AddTask(Task ToAdd)
        {
            data.Add(ToAdd);
        }

        public void resetData()
        {
            data.Clear();
        }
    }

#if COMVISIBLE
    [
        Guid("15769F28-4196-4B3E-8163-072FE7FF125F"),
        ComVisible(true)
    ]
#else
    [
        Guid("15769F28-4196-4B3E-8163-072FE7FF125F"),
        ComVisible(false)
    ]
#endif
    public class PostTasks
    {
        public string name { get; set; }
        public string description { get; set; }
        public string date { get; set; }
        public int status { get; set; }
        public int? assigned_to { get; set; }
        public string document_id { get; set; }
        public bool notify { get; set; }
        public bool reply_to_module_accountant { get; set; }
        public List<MissingInvoice> missing_invoices { get; set; }

        public void AddMissingInvoice(MissingInvoice ToAdd)
        {
            if (missing_invoices == null)
            {
                missing_invoices = new List<MissingInvoice>();
            }
            missing_invoices.Add(ToAdd);
        }
    }

#if COMVISIBLE
    [
        Guid("2DAC21C5-2070-4A02-A3CF-57A65A6A01D1"),
        ComVisible(true)
    ]
#else
    [
        Guid("2DAC21C5-2070-4A02-A3CF-57A65A6A01D1"),
        ComVisible(false)
    ]
#endif
    public class Task : ITask
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string date { get; set; }
        public int? assigned_to { get; set; }
        public int? document_id { get; set; }
        public bool notify { get; set; }
        public int status { get; set; }

        public Task()
        {
        }

        public Task(TaskCOM task)
        { 
            Tools.CopyProperties(task, this);
        }
    }

#if COMVISIBLE
    [
        Guid("88146DFC-7DC2-4420-BC4F-1BABD9D3EF0D"),
        ComVisible(true)
    ]
#else
    [
        Guid("88146DFC-7DC2-4420-BC4F-1BABD9D3EF0D"),
        ComVisible(false)
    ]
#endif
    public class PutTask
    {
        public Task data { get; set; }
    }

#if COMVISIBLE
    [
        Guid("2B5BDA8C-BBCB-4297-8CF0-A0FF2B40A434"),
        ComVisible(true)
    ]
#else
    [
        Guid("2B5BDA8C-BBCB-4297-8CF0-A0FF2B40A434"),
        ComVisible(false)
    ]
#endif
    public class MissingInvoice : IMissingInvoice
    {
        public string name { get; set; }
        public string date { get; set; }
        public string amount { get; set; }
        public string currency { get; set; }
        public string journal { get; set; }
        public string comment { get; set; }
        public bool amount_in_cents { get; set; }
    }
}
