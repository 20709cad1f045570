/*
 * Declares two COM-visible contracts: IFlags walks a Flag collection through Count and Item, and
 * IAccounting holds four string fields for accounting data. Each fixed Guid gives COM clients a
 * stable interface identity, so changing one breaks registered callers.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("AC5EE274-FE74-4CCF-8A6B-A73D3CB8CF30")]
    public interface IFlags
    {
        int Count();
        Flag Item(int Range);
    }

    [ComVisible(true)]
    [Guid("0791A5FE-8096-422D-A93C-75BD15E56BB7")]
    public interface IAccounting
    {
        string third_code { get; set; }
        string doc_nr { get; set; }
        string journal { get; set; }
        string period { get; set; }
    }
}
