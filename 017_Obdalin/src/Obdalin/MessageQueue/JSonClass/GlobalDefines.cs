/*
 * Declares two COM-visible folder contracts with id and name; IJsonFolderData also takes an
 * untyped payload through SetData, marshaled as a COM interface pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue.JSonClass
{
    [Guid("e02317f1-e2ac-4e60-9082-874833bc80b2")]
    [ComVisible(true)]
    public interface IJsonFolder
    {
        string id { get; set; }
        string name { get; set; }
    };


    [Guid("3866e62b-bfa8-4b71-aea2-0bebbb60196d")]
    [ComVisible(true)]
    public interface IJsonFolderData
    {
        string id { get; set; }
        string name { get; set; }

        void SetData([MarshalAs(UnmanagedType.Interface)] object _data);
    };
}
