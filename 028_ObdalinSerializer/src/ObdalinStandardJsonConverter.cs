/*
 * Reads Obdalin entities (BaseOM subclasses) from JSON but never writes them. ReadJson loads the
 * whole object into a JObject, and CreateInstance picks and constructs a concrete type. The
 * serializer then populates that instance through a second reader over the same JObject, so
 * property values follow the serializer's own settings and converters. Unlike the helper's
 * CreateInstance, this one never consults the database or $type: abstract bases are resolved only
 * from their discriminator field.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.Serializer
{
    /// <summary>
    /// JsonConvert is interface for reading and writing JSON, the Obdalin Json reader will need a a new implementation of JsonConvert inorder to fit OM properties
    /// This class inherites from JsonConvert implement to read and write JSON.
    /// </summary>
    public class ObdalinStandardJsonConverter : JsonConverter
    {
        /// <summary>
        /// Only strict subclasses match, because IsSubclassOf is false for BaseOM itself.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsSubclassOf(typeof(BaseOM)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// JObject.Load needs the reader on an object start, so a JSON null or array for an entity
        /// throws here. Populate then fills members of the created instance rather than
        /// constructing it, so this converter is not re-entered for the root object.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // load object
            JObject jsonObj = JObject.Load(reader);

            // create object instance
            object obj = CreateInstance(objectType, jsonObj);

            // works as a serializer
            serializer.Populate(jsonObj.CreateReader(), obj);

            // existingValue is ignored: every read returns a newly created instance.
            return obj;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // CanWrite keeps its default of true, so a serializer using this converter calls this
            // method when writing an entity and fails.
            throw new NotSupportedException("Writing is not supported by this converter.");
        }

        /// <summary>
        /// Create instance.
        /// </summary>
        /// <param name="objectType">Type of object</param>
        /// <param name="jsonObj">Json object</param>
        /// <returns>OM instance</returns>
        public object CreateInstance(Type objectType, JObject jsonObj)
        {
            // Abstract bases are mapped to a concrete type by the single-letter value in their
            // Names.IType field. A missing field or an unknown letter throws.
            if (objectType.IsAbstract)
            {
                // For Vat, "V" gives VatAccount and "G" gives VatGroup.
                if (objectType == typeof(Vat))
                {
                    if (jsonObj[Vat.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Vat abstract type requires {0} to define object", Vat.Names.IType));
                    }

                    string typeName = jsonObj[Vat.Names.IType].Value<string>();

                    if (typeName == "V")
                    {
                        return Activator.CreateInstance(typeof(VatAccount));
                    }
                    else if (typeName == "G")
                    {
                        return Activator.CreateInstance(typeof(VatGroup));
                    }
                    else
                    {
                        throw new Exception("There's no type available for this Vat");
                    }
                }
                else if (objectType == typeof(Period))
                {
                    // For Period, "Y" gives BookYear and "P" gives BookPeriod. The field must be
                    // present before its value is read.
                    if (jsonObj[Period.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Period abstract type requires {0} to define object", Period.Names.IType));
                    }

                    string typeName = jsonObj[Period.Names.IType].Value<string>();

                    if (typeName == "Y")
                    {
                        return Activator.CreateInstance(typeof(BookYear));
                    }
                    else if (typeName == "P")
                    {
                        return Activator.CreateInstance(typeof(BookPeriod));
                    }
                    else
                    {
                        throw new Exception("There's no type available for this Period");
                    }
                }
                else if (objectType == typeof(FolderCategory))
                {
                    // FolderCategory maps the seven letters C, S, B, I, G, A and T to the seven
                    // category classes in the order they are tested below.
                    if (jsonObj[FolderCategory.Names.IType] == null)
                    {
                        throw new Exception(string.Format("FolderCategory abstract type requires {0} to define object", FolderCategory.Names.IType));
                    }

                    string typeName = jsonObj[FolderCategory.Names.IType].Value<string>();

                    if (typeName == "C")
                    {
                        return Activator.CreateInstance(typeof(CustomerCategory));
                    }
                    else if (typeName == "S")
                    {
                        return Activator.CreateInstance(typeof(SupplierCategory));
                    }
                    else if (typeName == "B")
                    {
                        return Activator.CreateInstance(typeof(CustomerDiscountCategory));
                    }
                    else if (typeName == "I")
                    {
                        return Activator.CreateInstance(typeof(ItemDiscountCategory));
                    }
                    else if (typeName == "G")
                    {
                        return Activator.CreateInstance(typeof(GLCategory));
                    }
                    else if (typeName == "A")
                    {
                        return Activator.CreateInstance(typeof(ALCategory));
                    }
                    else if (typeName == "T")
                    {
                        return Activator.CreateInstance(typeof(AssetCategory));
                    }
                    else
                    {
                        throw new Exception("There's no type available for this Folder Category");
                    }
                }
                else if (objectType == typeof(Civility))
                {
                    // Civility needs no discriminator: every abstract Civility is built as
                    // ThirdCivility.
                    return Activator.CreateInstance(typeof(ThirdCivility));
                }
                else if (objectType == typeof(ContactElectronic))
                {
                    // For ContactElectronic, P, I, M and E give PhoneNumber, InternetAddress,
                    // IMAddress and EmailAddress.
                    if (jsonObj[ContactElectronic.Names.IType] == null)
                    {
                        throw new Exception(string.Format("ContactElectronic abstract type requires {0} to define object", ContactElectronic.Names.IType));
                    }

                    string typeName = jsonObj[ContactElectronic.Names.IType].Value<string>();

                    if (typeName == "P")
                    {
                        return Activator.CreateInstance(typeof(PhoneNumber));
                    }
                    else if (typeName == "I")
                    {
                        return Activator.CreateInstance(typeof(InternetAddress));
                    }
                    else if (typeName == "M")
                    {
                        return Activator.CreateInstance(typeof(IMAddress));
                    }
                    else if (typeName == "E")
                    {
                        return Activator.CreateInstance(typeof(EmailAddress));
                    }
                    else
                    {
                        throw new Exception("There's no type available for this ContactElectronic");
                    }
                }
                else if (objectType == typeof(Template))
                {
                    // For Template, "A" gives ALTemplate and "G" gives GLTemplate.
                    if (jsonObj[Template.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Template abstract type requires {0} to define object", Template.Names.IType));
                    }

                    string typeName = jsonObj[Template.Names.IType].Value<string>();

                    if (typeName == "A")
                    {
                        return Activator.CreateInstance(typeof(ALTemplate));
                    }
                    else if (typeName == "G")
                    {
                        return Activator.CreateInstance(typeof(GLTemplate));
                    }
                    else
                    {
                        throw new Exception("There's no type available for this Template");
                    }
                }

                // Reached for any abstract type other than the six handled above.
                throw new Exception("There's no type available for this abstract type : " + objectType.Name);

            }

            // A concrete type needs a public parameterless constructor, and all of its values come
            // from the Populate call that follows.
            return Activator.CreateInstance(objectType);
        }
    }
}
