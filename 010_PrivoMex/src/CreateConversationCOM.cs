/*
 * Collects the fields of a new conversation from a COM client and converts them into an SDK
 * CreateConversation. Each property reads and writes its value through the
 * DataPropertiesManagement base class, keyed by the property's own name, so no property has a
 * field. GetOmObj passes this object to Tools.CopyComToOm to fill the SDK object. Clients add
 * recipients one at a time with AddRecipient and read them back as an ArrayCOM.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;
using ArrayCOM = PrivoMex.ArrayCOM;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM CreateConversation <br/>
    /// <br/>
    /// Il est nécessaire pour la communication avec COM ...
    /// </summary>
    [Guid("77436B02-748F-42B1-9332-7E9C32A80299")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CreateConversationCOM : DataPropertiesManagement
    {
        public int[] recipients
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<int[]>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM RecipientsArray()
        {
            // A fresh ArrayCOM is built on each call from whatever GetProperty returns for
            // recipients.
            return new ArrayCOM(recipients);
        }

        /// <summary>
        /// Methode d'appoint pour COM, l'intéropérabilité ne gère pas les tableau dynamique ...
        /// </summary>
        /// <param name="recipient"></param>
        public void AddRecipient(int recipient)
        {
            // Assigns through the setter instead of changing the old array, so the extended array
            // is recorded with PropertyModified.
            recipients = AddToArray(recipients, recipient);
        }

        public string subject
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        public string content
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        public int document_id
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        public bool notify
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        public CreateConversationCOM()
        {

        }
        internal CreateConversation GetOmObj()
        {
            CreateConversation createConversation = new CreateConversation();
            // The target object comes first and the source second, and the generic argument is
            // this COM class.
            Tools.CopyComToOm<CreateConversationCOM>(createConversation, this);
            return createConversation;
        }
    }
}
