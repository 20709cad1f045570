/*
 * Declares IDocuments, the COM-visible way to walk a Document collection: Count gives its size and
 * Item returns the entry for a given Range.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */

    [ComVisible(true)]
    [Guid("c0601f7b-29d1-4b16-abb3-25f95654c45d")]
    public interface IDocuments
    {
        int Count();
        Document Item(int Range);
    }
}
