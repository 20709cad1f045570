/*
 * Collects changes to an existing conversation from a COM client: recipients, content and
 * document_id. GetOmObj converts them into an SDK UpdateConversation through Tools.CopyComToOm.
 * Values are kept in the DataPropertiesManagement base class under keys taken from each accessor's
 * own name. Every property therefore goes through GetProperty and PropertyModified instead of a
 * field.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Connect.SDK.Client.OM;
using ArrayCOM = PrivoMex.ArrayCOM;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM UpdateConversation <br/>
    /// <br/>
    /// Il est nécessaire pour la communication avec COM ...
    /// </summary>
    [Guid("6BA7F9D1-D216-42F0-A273-63074C594E89")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class UpdateConversationCOM : DataPropertiesManagement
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
            // Builds a fresh ArrayCOM on each call, boxing each recipient id.
            return new ArrayCOM(recipients);
        }

        /// <summary>
        /// Methode d'appoint pour COM, l'intéropérabilité ne gère pas les tableau dynamique ...
        /// </summary>
        /// <param name="recipient"></param>
        public void AddRecipient(int recipient)
        {
            // Reassigning through the setter, rather than editing the old array, is what passes
            // the extended list to PropertyModified.
            recipients = AddToArray(recipients, recipient);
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
            // The key here is "document_id", read back as an int.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return base.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring("get_".Length)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring("set_".Length), value); }
        }

        /// <summary>
        /// COM activation needs this public parameterless constructor.
        /// </summary>
        public UpdateConversationCOM()
        {

        }
        internal UpdateConversation GetOmObj()
        {
            UpdateConversation updateConversation = new UpdateConversation();
            Tools.CopyComToOm<UpdateConversationCOM>(updateConversation, this);
            return updateConversation;
        }
    }
}
