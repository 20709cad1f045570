/*
 * Wraps an SDK conversation and its messages in plain classes with simple fields and array
 * properties, built from the SDK objects through internal constructors. ConversationMessagesCOM
 * calls Tools.CopyOmToCom first, then builds one MessageCOM per entry in
 * conversation.messages.data and sets recipients, so those two fields end up with the values
 * assigned here. Each array property is paired with a method that wraps the array in an ArrayCOM.
 */
using System;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    public class ConversationMessagesCOM
    {
        private int id_ = default;
        public int id
        {
            get { return this.id_; }
            set { this.id_ = value; }
        }

        public string idToString()
        {
            return Tools.NullableToString(this.id);
        }

        /// <summary>
        /// Unlike id, this is nullable; Document_idToString hands the possibly empty value to
        /// Tools.NullableToString.
        /// </summary>
        private Nullable<int> document_id_ = default;
        public Nullable<int> document_id
        {
            get { return this.document_id_; }
            set { this.document_id_ = value; }
        }

        public string Document_idToString()
        {
            return Tools.NullableToString(this.document_id);
        }

        private string updated_at_ = default;
        public string updated_at
        {
            get { return this.updated_at_; }
            set { this.updated_at_ = value; }
        }

        private string subject_ = default;
        public string subject
        {
            get { return this.subject_; }
            set { this.subject_ = value; }
        }

        private bool unread_ = default;
        public bool unread
        {
            get { return this.unread_; }
            set { this.unread_ = value; }
        }

        private int[] recipients_ = default;
        public int[] recipients
        {
            get { return this.recipients_; }
            set { this.recipients_ = value; }
        }

        public ArrayCOM RecipientsArray()
        {
            return new ArrayCOM(recipients);
        }

        private MessageCOM[] messages_;
        public MessageCOM[] messages
        {
            get { return messages_; }
            set { messages_ = value; }
        }
        public ArrayCOM MessagesArray()
        {
            return new ArrayCOM(messages);
        }

        /// <summary>
        /// Internal, so only code in this assembly can build the object from an SDK
        /// ConversationMessages; the class has no public constructor.
        /// </summary>
        internal ConversationMessagesCOM(ConversationMessages conversation)
        {
            Tools.CopyOmToCom(this, conversation);
            System.Collections.Generic.List<MessageCOM> myMessages = new System.Collections.Generic.List<MessageCOM>();
            // A missing messages object yields an empty messages array rather than null; otherwise
            // each item of its data becomes a MessageCOM, in the same order.
            if (conversation.messages != null)
            {
                foreach (var msg in conversation.messages.data)
                {
                    myMessages.Add(new MessageCOM(msg));
                }
            }

            this.messages = myMessages.ToArray();

            // A null recipients list becomes an empty array, so recipients is never null after
            // construction and RecipientsArray does not wrap null.
            if (conversation.recipients == null)
            {
                recipients = new int[0];
            }
            else
            {
                this.recipients = conversation.recipients;
            }
        }

        /// <summary>
        /// Finalizer that clears the messages reference when the garbage collector finalizes the
        /// object.
        /// </summary>
        ~ConversationMessagesCOM()
        {
            this.messages = null;
        }
    }

    public class MessageCOM
    {
        private int id_ = default;
        public int id
        {
            get { return this.id_; }
            set { this.id_ = value; }
        }

        private int sender_id_ = default;
        public int sender_id
        {
            get { return this.sender_id_; }
            set { this.sender_id_ = value; }
        }

        private string created_at_ = default;
        public string created_at
        {
            get { return this.created_at_; }
            set { this.created_at_ = value; }
        }

        private string content_ = default;
        public string content
        {
            get { return this.content_; }
            set { this.content_ = value; }
        }

        /// <summary>
        /// Its fields are set only through this Tools.CopyOmToCom call or through the public
        /// setters.
        /// </summary>
        internal MessageCOM(ConversationMessages.Message msg)
        {
            Tools.CopyOmToCom(this, msg);
        }
    }
}
