using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using ObdaLin.Connect.SDK.Client.OM;


namespace PrivoMex
{
    /// <summary>
    /// Base for objects that record which properties were set, so only those are sent.
    /// </summary>
    public abstract class DataPropertiesManagement
    {
        //https://stackoverflow.com/questions/1342047/interop-to-manage-properties
        //https://learn.microsoft.com/en-us/dotnet/desktop/winforms/advanced/how-to-generically-set-properties
        protected Dictionary<String, object> propertiesDic = new Dictionary<string, object>();

        /// <summary>
        /// Get the list of properties that have been modified
        /// </summary>
        /// <returns>tab of properties indices</returns>
        internal String[] GetKeysModified()
        {
            // Every key ever set counts as modified; nothing removes keys once added.
            return propertiesDic.Keys.ToArray();
        }

        ~DataPropertiesManagement()
        {

            propertiesDic?.Clear();
            propertiesDic=null;
        }


        /// <summary>
        /// Return true if the property has been modified
        /// </summary>
        /// <param name="propertyName">string index</param>
        /// <returns>booleen</returns>
        internal bool propertyIsModified(String propertyName)
        {
            return propertiesDic.Keys.Contains(propertyName);
        }



        /// <summary>
        /// Retourne la valeur d'une propriété
        /// </summary>
        /// <typeparam name="T">type de la propriété</typeparam>
        /// <param name="propertyName">Nom de la propriété</param>
        /// <returns>La propriété du type T</returns>
        protected T GetProperty<T>(String propertyName)
        {
            // A property never set returns default(T), e.g. 0 for int or null for a string.
            if (propertiesDic.ContainsKey(propertyName))
                return (T)propertiesDic[propertyName];
            return default(T);
        }


        /// <summary>
        /// Register a propertyValue in the dictionary list
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        protected void PropertyModified(String propertyName, Object propertyValue)
        {
            // Remove then Add replaces the value, so setting twice keeps one key.
            if (propertiesDic.ContainsKey(propertyName))
                propertiesDic.Remove(propertyName);
            propertiesDic.Add(propertyName, propertyValue);
        }


        /// <summary>
        /// Ajoute un élément à un Array
        /// </summary>
        /// <typeparam name="T">Génerique Type</typeparam>
        /// <param name="array">Le tableau dont la valeur doit être ajoutée</param>
        /// <param name="value">La valeur du type T à ajouter au tableau</param>
        /// <returns>Le nouveau tableau</returns>
        protected T[] AddToArray<T>(T[] array, T value)
        {
            // Returns a new array one longer; the input array is not changed, and null counts as
            // empty.
            List<T> lstArray;
            if (array != null)
                lstArray = array.ToList<T>();
            else
                lstArray = new List<T>();

            lstArray.Add(value);
            return lstArray.ToArray();
        }



        /// <summary>
        /// convert a propertyValue to String
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected String PropertyValueToString(String propertyName)
        {
            // Unset properties give null rather than an empty string.
            if (propertiesDic.ContainsKey(propertyName))
                return propertiesDic[propertyName].ToString();
            else
                return null;
        }

        /// <summary>
        /// Définit une valeur d'une propriété par son nom, les types sont gérés via TypeCode plutôt que des "ifs"
        /// et les exceptions sont traitées dans la méthode Invoke l'appelant.
        /// </summary>
        /// <param name="property">Nom de la propriété à définir, attention pas de faute ou les catch seront nombreux.</param>
        /// <param name="value">Valeur de la propriété spécifiée.</param>
        /// <exception cref="Exception">Génère une exception en cas d'erreurs, le plus souvent on aura un "Error HRESULT E_FAIL has been returned from a call to a COM component.</exception>
        protected void SetPropertyData(string property, object value)
        {
            // Null values and empty strings are ignored, so a property can't be cleared through
            // this method.
            if (value == null)
                return;

            // The name match ignores case, so "Name" and "name" find the same property.
            PropertyInfo propOrigin = GetType().GetProperties().FirstOrDefault( x => x.Name.Equals(property, StringComparison.InvariantCultureIgnoreCase));
            if (propOrigin == null)
                return;


            TypeCode propertyType = Type.GetTypeCode(propOrigin.PropertyType);
            if (value.GetType() == typeof(string) && string.IsNullOrEmpty((string)value))
                return;

            // Convert keeps the target type, e.g. "12" into an Int32 property gives 12; a bad
            // string throws FormatException.
            switch (propertyType)
            {
                case TypeCode.String:
                    propOrigin.SetValue(this, Convert.ToString(value) );
                    break;
                case TypeCode.Boolean:
                    propOrigin.SetValue(this, Convert.ToBoolean(value));
                    break;
                case TypeCode.Int32:
                    propOrigin.SetValue(this, Convert.ToInt32(value));
                    break;
                case TypeCode.Int64:
                    propOrigin.SetValue(this, Convert.ToInt64(value));
                    break;
                case TypeCode.Double:
                    propOrigin.SetValue(this, Convert.ToDouble(value));
                    break;
                default:
                    // Other types, nullables included, are set as given, so the value must already
                    // fit the property type.
                    propOrigin.SetValue(this,value);
                    break;
                
            }
        }
    }



}
