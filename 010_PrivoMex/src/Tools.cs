/*
 * Maps values between objects by reflection, turns numeric document status and type codes into
 * folder rules, and builds error messages and results. CopyOmToCom, CopyComToOm and CopyProperties
 * all pair members by exact name, treat an int field and an int? property (for example) as the
 * same type, and skip null source values. GetFolderType returns a DocFolderType record, which the
 * document validator reads. SetError packs an ErrorType into a failed Result, taking its text from
 * GetErrorMessage.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using ObdaLin.Connect.SDK.Client.OM;
using System.IO;
using File = System.IO.File;

namespace PrivoMex
{
    class Tools
    {
        static void CopyOmToComDefaultValue<T>(T comObj, PropertyInfo propertyInfo)
        {
        }

        /// <summary>
        /// Walks every public property of comObj and looks for a public field of omObj with the
        /// same name. The value is written only when both types match after Nullable unwrapping, so
        /// no value is ever converted: a long field never fills an int property. Properties with no
        /// matching field, or whose matching field holds null, go to CopyOmToComDefaultValue
        /// instead.
        /// </summary>
        internal static void CopyOmToCom<T>(T comObj, object omObj)
        {
            PropertyInfo[] comProperties = comObj.GetType().GetProperties();
            FieldInfo[] omFields = omObj.GetType().GetFields();

            // for each properties of com objects
            foreach (PropertyInfo comProp in comProperties)
            {
                // The name match is ordinal and case-sensitive, and the first field with that name
                // wins.
                FieldInfo omField = omFields.FirstOrDefault(x => x.Name.Equals(comProp.Name));

                // if property is find in om objects
                if (omField != null)
                {
                    // gets value from om Object
                    object omObjValue = omField.GetValue(omObj);

                    // validate om property value
                    if (omObjValue == null)
                    {
                        // Continuing here skips the type comparison, because a null has nothing to
                        // copy.
                        CopyOmToComDefaultValue<T>(comObj, comProp);
                        continue;
                    }

                    // gets differents types (with Nullable<> types handling)
                    bool isNullableOmType = omField.FieldType.Name.StartsWith("Nullable");
                    // A Nullable<int> reports the type name "Nullable`1", so the name test finds
                    // it and GenericTypeArguments[0] yields int. An int? field and an int property
                    // therefore both reduce to int and match.
                    bool isNullableComType = comProp.PropertyType.Name.StartsWith("Nullable");
                    Type omtype = isNullableOmType ? omField.FieldType.GenericTypeArguments[0] : omField.FieldType;
                    Type comType = isNullableComType ? comProp.PropertyType.GenericTypeArguments[0] : comProp.PropertyType;

                    // if omType == comType => set com object's property with value from om object
                    if (omtype == comType)
                        comProp.SetValue(comObj, omObjValue);

                }
                else
                {
                    CopyOmToComDefaultValue<T>(comObj, comProp);
                }
            }
        }

        /// <summary>
        /// Copies in the other direction, from comObj properties into omObj fields. When comObj
        /// derives from DataPropertiesManagement, only properties it reports as modified are
        /// copied. IsSubclassOf is strict, so an object whose type is exactly
        /// DataPropertiesManagement has all its properties copied. Null property values leave the
        /// field untouched.
        /// </summary>
        internal static void CopyComToOm<T>(object omObj, T comObj)
        {
            PropertyInfo[] comProperties = comObj.GetType().GetProperties();
            FieldInfo[] omFields = omObj.GetType().GetFields();

            // for each fields of omObj
            foreach (FieldInfo omField in omFields)
            {
                PropertyInfo comProp = comProperties.FirstOrDefault(x => x.Name.Equals(omField.Name));

                // if property is find in om objects
                if (comProp != null)
                {
                    // if comObj is setDocumentCOM, we want C# to make modification 
                    // just on properties that occurs in origJson, so there we check if the property is modify
                    // otherwise if is not comObj a setDocumentCOM typed object we copy the property 
                    if (comObj.GetType().IsSubclassOf(typeof(DataPropertiesManagement))
                        && !((DataPropertiesManagement)(object)comObj).propertyIsModified(omField.Name))
                        continue;

                    // gets value from com Object
                    object comObjValue = comProp.GetValue(comObj);

                    // validate com property value
                    if (comObjValue == null) continue;

                    // gets differents types (with Nullable<> types handling)
                    bool isNullableOmType = omField.FieldType.Name.StartsWith("Nullable");
                    // Only the field type is unwrapped here. The property type is compared as
                    // declared, so an int? property matches an int or int? field only if its
                    // declared type equals the unwrapped field type.
                    Type omtype = isNullableOmType ? omField.FieldType.GenericTypeArguments[0] : omField.FieldType;

                    // if omType == comType => set om object's field with value from com object
                    if (omtype == comProp.PropertyType)
                        omField.SetValue(omObj, comObjValue);
                }
            }
        }

        /// <summary>
        /// Copies property to property and iterates over the destination's properties. Besides the
        /// exact-type case, any non-null value can fill a string destination through ToString. For
        /// example, an int 42 in orig becomes "42" in a string property of dest, while an int going
        /// into a long property is skipped.
        /// </summary>
        internal static void CopyProperties(object orig, object dest)
        {
            PropertyInfo[] origProperties = orig.GetType().GetProperties();
            PropertyInfo[] destProperties = dest.GetType().GetProperties();

            // for each fields of dest object
            foreach (PropertyInfo destProp in destProperties)
            {
                PropertyInfo omField = origProperties.FirstOrDefault(x => x.Name.Equals(destProp.Name));

                // if property is find in om objects
                if (omField != null)
                {
                    // gets value from com Object
                    object origObjValue = omField.GetValue(orig);

                    // validate com property value
                    if (origObjValue == null) continue;

                    // gets differents types (with Nullable<> types handling)
                    bool isNullableDestType = destProp.PropertyType.Name.StartsWith("Nullable");
                    // Both sides are unwrapped, so a double? source and a double destination count
                    // as the same type.
                    bool isNullableOrigType = omField.PropertyType.Name.StartsWith("Nullable");
                    Type destType = isNullableDestType ? destProp.PropertyType.GenericTypeArguments[0] : destProp.PropertyType;
                    Type origType = isNullableOrigType ? omField.PropertyType.GenericTypeArguments[0] : omField.PropertyType;

                    // if omType == comType => set om object's field with value from com object
                    if (destType == origType)
                        destProp.SetValue(dest, origObjValue);
                    else if (destType == typeof(string))
                        destProp.SetValue(dest, origObjValue.ToString());
                }
            }
        }

        /// <summary>
        /// Returns null when the path does not exist. Otherwise it reads the file through one Read
        /// call into a buffer sized to the stream length.
        /// </summary>
        internal static FileData GetFileData(string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            // Open file for reading
            FileStream fileData = new FileStream(filePath, FileMode.Open, FileAccess.Read);

            // buffer of the file's size
            byte[] binData = new byte[fileData.Length];

            // read file in byte array and close file stream
            fileData.Read(binData, 0, binData.Length);
            // The stream is closed before the FileData is built, so the file handle is not held by
            // the returned object.
            fileData.Close();

            return new FileData(filePath, binData);
        }

        /// <summary>
        /// Encodes the allowed status/type pairs: 0/0 takes no folder; 2/0 needs a folder of type
        /// 1; 3/1 may take a folder of type 0; 5/1 may take type 5; and 5/2, 5/3 and 5/4 need a
        /// folder of type 2, 3 and 4. Any other pair gets the invalid default.
        /// </summary>
        internal static DocFolderType GetFolderType(int docStatus, int docType)
        {
            DocFolderType docFolderType = new DocFolderType { isValidAssociasion = false };

            switch (docStatus)
            {
                case 0: // purchase or sales OR imputation 
                    // The -1 folderType is never compared with a folder, because canHaveFolderId
                    // is false for this pair.
                    if (docType == 0)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = false, mustHaveFolderId = false, folderType = -1 };
                    break;

                case 2: // purchase OR sales
                    // The arithmetic folderType expressions reduce to single integers, here 1 + 1
                    // - 1 = 1.
                    if (docType == 0)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = true, folderType = 1 + 1 - 1 };
                    break;

                case 3: // payment
                    if (docType == 1)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = false, folderType = 0 + 1 - 1 };
                    break;

                case 5: // payment OR cash-register OR palm-banking OR multibank
                    if (docType == 1)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = false, folderType = 5 + 1 - 1 };
                    if (docType == 2)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = true, folderType = 2 + 1 - 1 };
                    if (docType == 3)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = true, folderType = 3 + 1 - 1 };
                    if (docType == 4)
                        return new DocFolderType { isValidAssociasion = true, canHaveFolderId = true, mustHaveFolderId = true, folderType = 4 + 1 - 1 };
                    break;
            }

            // The invalid result has every flag false and folderType 0.
            return docFolderType;
        }

        /// <summary>
        /// ErrorType.None gives an empty string so that callers can test the message with
        /// IsNullOrEmpty. Any value not listed here falls to the generic "Error".
        /// </summary>
        internal static string GetErrorMessage(ErrorType error)
        {
            switch (error)
            {
                case ErrorType.None:
                    return string.Empty;
                case ErrorType.FolderDoesntExists:
                    return "Folder doesn't exists";
                case ErrorType.FileDoesntExists:
                    return "File doesn't exists";
                case ErrorType.DocumentDoesntExists:
                    return "Document doesn't exists";
                case ErrorType.CompanyDoesntExists:
                    return "Company doesn't exists";
                case ErrorType.CreationFolder:
                    return "Creation folder problem";
                case ErrorType.BadLoginPassword:
                    return "Login or Password is not correct, verify your ObdaLin Id setting";
                case ErrorType.TokenExpired:
                    return "The session has expired";
                case ErrorType.BadUpdateFormatStatus:
                    return "The format of the Status is not correct";
                case ErrorType.BadUpdateFormatAmount:
                    return "The format of the Amount is not correct";
                case ErrorType.BadUpdateFormatPayment:
                    return "The format of the Payment is not correct";
                case ErrorType.BadUpdateFormatType:
                    return "The format of the Type is not correct";
                case ErrorType.BadUpdateFormatFolderId:
                    return "The format of the FolderId is not correct";
                case ErrorType.DocumentIdDoesntExists:
                    return "DocumentId doesn't exists";
                case ErrorType.NoParameters:
                    return "No parameters received";
                case ErrorType.InvalidParameters:
                    return "Invalid parameter received";
                case ErrorType.CreationBankAccount:
                    return "Creation bank account problem";
                case ErrorType.FileNotReady:
                    return "File not ready for this";
                case ErrorType.PageIdDoesntExists:
                    return "PageId doesn't exists";
                default:
                    return "Error";
            }
        }

        /// <summary>
        /// The error code is the enum's numeric value converted to short. Convert.ToInt16 throws an
        /// OverflowException for a value outside the Int16 range.
        /// </summary>
        public static Result SetError(ErrorType error)
        {
            return new Result { IsSuccess = false, ErrorCode = Convert.ToInt16(error), ErrorMessage = GetErrorMessage(error) };
        }

        /// <summary>
        /// Keeps the absence of a value as null rather than an empty string. A present value is
        /// formatted with the current culture.
        /// </summary>
        internal static string NullableToString(int? value)
        {
            return value.HasValue ? value.ToString() : null;
        }

        internal static string NullableToString(long? value)
        {
            return value.HasValue ? value.ToString() : null;
        }

        internal static string NullableToString(double? value)
        {
            return value.HasValue ? value.ToString() : null;
        }

        /// <summary>
        /// Encodes the string as code page 1252, converts those bytes to UTF-8 and decodes them
        /// again. Characters that 1252 can represent come back unchanged, while others are replaced
        /// by the encoding's fallback. Null input returns null.
        /// </summary>
        public static string convertANSIToUTF8(string toconvert)
        {
            if (toconvert != null)
            {
                byte[] utfBytes = Encoding.GetEncoding(1252).GetBytes(toconvert);
                byte[] isoBytes = Encoding.Convert(Encoding.GetEncoding(1252), Encoding.UTF8, utfBytes);
                return Encoding.UTF8.GetString(isoBytes);
            }
            return null;
        }

        /// <summary>
        /// The result record of GetFolderType. The validator compares folderType with a cached
        /// folder's type only when canHaveFolderId is true.
        /// </summary>
        internal class DocFolderType
        {
            public bool isValidAssociasion = false;
            public bool canHaveFolderId = false;
            public bool mustHaveFolderId = false;
            public int folderType = 0;
        }

    }
}
