/*
 * Represents one conversation summary for COM clients. The internal constructor copies an SDK
 * ConversationElement into this object and then normalizes its recipient list. RecipientsArray
 * hands that list to COM wrapped in an ArrayCOM. id and document_id have string companions built
 * by Tools.NullableToString, and updated_at is kept as text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM ConversationElement <br/>
    /// <br/>
    /// Il est nécessaire pour la communication avec COM ...
    /// </summary>
    [Guid("1E9FA716-248D-4550-8AE5-9CE48F0840A7")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ConversationElementCOM
    {
        private int _id;
        public int id
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _id; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _id = value; }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string idToString()
        {
            // id is a plain int here and is widened to int? for the call, so NullableToString
            // never receives a null.
            return Tools.NullableToString(id);
        }

        public int? document_id { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Document_idToString()
        {
            return Tools.NullableToString(document_id);
        }

        /// <summary>
        /// Dernier modification de la conversation dans la base de donnée [online, texte]
        /// </summary>
        private string _updated_at;
        public string updated_at
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _updated_at; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _updated_at = value; }
        }

        private string _subject;
        public string subject
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _subject; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _subject = value; }
        }

        private bool _unread;
        public bool unread
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _unread; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _unread = value; }
        }

        private int[] _recipients;
        public int[] recipients
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _recipients; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _recipients = value; }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM RecipientsArray()
        {
            // A new ArrayCOM is built on each call, boxing every id into a separate array. Changes
            // made to the returned wrapper do not touch recipients.
            return new ArrayCOM(recipients);
        }

        public ConversationElementCOM()
        {

        }
        internal ConversationElementCOM(ConversationElement conversation)
        {
            Tools.CopyOmToCom<ConversationElementCOM>(this, conversation);
            // A null list is replaced with an empty array because RecipientsArray passes
            // recipients to the ArrayCOM constructor, which enumerates it. This keeps a
            // conversation without recipients from failing there.
            if (conversation.recipients == null)
            {
                recipients = new int[0];
            }
            else
            {
                // The array reference is shared with the SDK object; the array is not copied.
                this.recipients = conversation.recipients;
            }
        }
    }
}
