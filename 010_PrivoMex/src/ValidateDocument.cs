/*
 * Validates a document's status, type and folder_id before it is created or updated through the
 * PrivoMex client. Create and Update gather the three values and pass them to ValidateSetDocument;
 * Update reads any missing ones from the stored document. ValidateSetDocument runs the association
 * check. That check asks Tools.GetFolderType whether the status/type pair is valid and whether it
 * needs or allows a folder, looks the folder up in the client's folder cache, and may call
 * FixDocStatusAssociation to rewrite setDoc.status so it matches. Failures return false with a
 * message in errorLog, and setDoc may be changed in place.
 */
using System.Linq;
using ObdaLin.Connect.SDK.Client.OM;
using OMFolder = ObdaLin.Connect.SDK.Client.OM.Folder;

namespace PrivoMex
{
    public static class ValidateDocument
    {
        /// <summary>
        /// Validates changes to document idDoc. If none of status, type or folder_id is modified,
        /// no association check runs, and the result is true with an empty errorLog.
        /// </summary>
        public static bool Update(PrivoMex connectClient, SetDocumentCOM setDoc, int idDoc, out string errorLog)
        {
            errorLog = string.Empty;
            bool correctDocument = false;

            // update needs idDocument to retrieve 
            if (idDoc <= 0)
            {
                errorLog = Tools.GetErrorMessage(ErrorType.DocumentIdDoesntExists);
                return false;
            }
            
            bool isModStatus = setDoc.propertyIsModified("status");
            bool isModType = setDoc.propertyIsModified("type");
            bool isModFolderId = setDoc.propertyIsModified("folder_id");

            if (isModStatus || isModType || isModFolderId)
            {
                // we need a correct document if one or several property are setted
                correctDocument = true; 

                // missing properties are read from the stored document
                if (!(isModStatus && isModType && isModFolderId))
                {
                    // Reached only when one or two of the three are modified. For example, with
                    // only status modified on document 42, type and folder_id are copied from
                    // document 42 so the check sees the full triple.
                    ConnectResponseCOM docConResp = connectClient.GetDocumentSDK(idDoc);
                    if (!docConResp.IsSuccess)
                    {
                        errorLog = docConResp.message;
                        return false;
                    }

                    DocumentCOM doc = docConResp.GetDocument();

                    // fill missing field
                    if (!isModStatus) setDoc.status = doc.status.Value;
                    if (!isModType) setDoc.type = doc.type.Value;
                    if (!isModFolderId) setDoc.folder_id = doc.folder_id.Value;
                }
            }

            // correctDocument stays false when none of the three properties changed, which skips
            // the association check.
            return ValidateSetDocument(connectClient, setDoc, ref errorLog, correctDocument);
        }



        /// <summary>
        /// Both missing-property messages are collected, joined by a newline, before returning
        /// false. folder_id is optional here and is checked only if set.
        /// </summary>
        public static bool Create(PrivoMex connectClient, SetDocumentCOM setDoc, out string errorLog)
        {
            errorLog = string.Empty;
            bool ok = true;

            // to create a document, status and type are mandatory
            if (!setDoc.propertyIsModified("status"))
            {
                errorLog = "status property is required for new document";
                ok = false;
            }

            if (!setDoc.propertyIsModified("type"))
            {
                errorLog = (string.IsNullOrEmpty(errorLog) ? string.Empty : errorLog + "\n") + "type property is required for new document";
                ok = false;
            }


            if (!ok) return false;

            // A new document is always checked, with fixing of its status allowed.
            return ValidateSetDocument(connectClient, setDoc, ref errorLog, true);
        }

        /// <summary>
        /// When checkDocStatusAndType is false, returns true without touching errorLog.
        /// </summary>
        private static bool ValidateSetDocument(PrivoMex connectClient, SetDocumentCOM setDoc, ref string errorLog, bool checkDocStatusAndType)
        {
            bool ok = true;

            if (checkDocStatusAndType)
            {
                // check document status and type folder id assossiation rules
                ok = Check_DocStatus_DocType_FolderId_Assossiation(connectClient, setDoc, ref errorLog, true);
            }

            return ok;
        }

        /// <summary>
        /// With tryToFix, a mismatch may be resolved by changing setDoc.status instead of failing.
        /// The method then returns true as soon as the fix reports success.
        /// </summary>
        public static bool Check_DocStatus_DocType_FolderId_Assossiation(PrivoMex connectClient, SetDocumentCOM setDoc, ref string errorLog, bool tryToFix = false)
        {
            bool ok = true;
            // A folder counts only if folder_id was explicitly set and is positive, so an unset or
            // zero folder_id is treated as no folder.
            bool hasFolder = setDoc.propertyIsModified("folder_id") && setDoc.folder_id > 0;

            // between doc_status, doc_type and folder_type
            Tools.DocFolderType docFolderType = null;
            OMFolder folder = null;

            // get current folder type association
            docFolderType = Tools.GetFolderType(setDoc.status, setDoc.type);

            // if association is not valid
            if (!docFolderType.isValidAssociasion)
            {
                // verify error's type
                if (hasFolder)
                    folder = connectClient.cachedFolders.Get(setDoc.folder_id);

                // type 2 document without folder is valid
                if (setDoc.folder_id == 0 && setDoc.type == 2)
                    return true;

                // folder is null when there is no folder or it is not in the cache, so the fix
                // then works from the document type alone.
                if (tryToFix)
                {
                    if (FixDocStatusAssociation(setDoc, folder?.type))
                        return true;
                }

                // Appends to any earlier message, whereas the messages further down replace
                // errorLog.
                errorLog = (string.IsNullOrEmpty(errorLog) ? string.Empty : errorLog + "\n") + "invalid document status and type associasion ";
                return false;
            }

            // if document status and type must or accept a folder : case 2/0, 3/1, 5/[1..4]
            if (docFolderType.canHaveFolderId)
            {
                if (docFolderType.mustHaveFolderId && !hasFolder)
                {
                    errorLog = "This document status and type must have a Folder ID";
                    return false;
                }

                // The pair accepts a folder without requiring one, and none was given, so there is
                // nothing more to check.
                if (!hasFolder)
                    return true;

                // The folder must be present in the client's folder cache, so a positive id that
                // is not cached is rejected.
                if ((folder = connectClient.cachedFolders.Get(setDoc.folder_id)) == null)
                {
                    errorLog = "The folder_id is incorrect";
                    return false;
                }

                // Example: a folder of type 0 where another folder type is expected goes to the
                // fix, which for a type 1 document sets status 2 and succeeds.
                if (folder.type != docFolderType.folderType)
                {
                    if (tryToFix && FixDocStatusAssociation(setDoc, folder.type))
                        return true;

                    errorLog = "The folder_id have an incorrect type for the document status and type association";
                    return false;
                }
            }
            // if document status and type don't accept a folder 
            else if (hasFolder)
            {
                // The pair forbids a folder, but a positive folder_id was set.
                errorLog = "This association for document status and type cannot have a Folder ID";
                return false;
            }

            // ok is never changed, so reaching here always means true.
            return ok;
        }

        // change doc's status or type to match folder_id's type
        private static bool FixDocStatusAssociation(SetDocumentCOM doc, int? folderType = null)
        {
            // only document type match
            if (!folderType.HasValue)
            {
                // With no folder type, only a type 0 document can be fixed, by setting its status
                // to 0; every other type fails.
                switch(doc.type)
                {
                    case 0: doc.status = 0; return true;  // purchase/sale document
                    case 1: return false;           // payment
                    case 2: return false;           // Cash id
                    case 3: return false;           // Bank Fr
                    case 4: return false;           // Bank BIC
                    default: return false;

                }
            }

            // The fix succeeds only when the document type is the one paired with this folder
            // type. It then sets status to 2 for folder types 0 and 1, and to 5 for folder types 2
            // to 5; type is never changed.
            switch (folderType)
            {
                case 0: // payment
                    if (doc.type == 1)
                    { doc.status = 2; return true; }
                    break;

                case 1: // purchase/sales
                    if (doc.type == 0)
                    { doc.status = 2; return true; }
                    break; 

                case 2: // close invoicing account
                    if (doc.type == 2)
                    { doc.status = 5; return true; }
                    break; 

                case 3: // cash-register
                    if (doc.type == 3)
                    { doc.status = 5; return true; }
                    break; 

                case 4: // bank wit IBAN
                    if (doc.type == 4)
                    { doc.status = 5; return true; }
                    break;

                case 5: // Direct debit list
                    if (doc.type == 1)
                    { doc.status = 5; return true; }
                    break;
                }

            // Any other folder type, or a document type that does not match, leaves doc unchanged.
            return false;
        }
    }
}
