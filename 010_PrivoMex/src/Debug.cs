/*
 * Renders any object as an indented text tree by reflection, for debug output. TraceObj writes a
 * type header and one line per public property. It hands arrays to PrintPropertyArray, types whose
 * name begins with List to PrintPropertyList, and everything else to PrintPropertyValue.
 * PrintPropertyValue prints known scalar types inline and calls TraceObj again with level plus one
 * for other types, so nested objects recurse until only scalars remain. Depth shows as level plus
 * one leading tabs on each line.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace PrivoMex
{
    /// <summary> Provide some help for Debugging </summary>
    public static class Debug
    {
        /// <summary>
        /// obj must be non-null, since its type is read before anything else. Level 0 marks the
        /// outermost call, and only that call appends the four trailing newlines.
        /// </summary>
        public static string TraceObj(object obj, string message = "", int level = 0)
        {
            StringBuilder sbTrace = new StringBuilder();

            if (!String.IsNullOrEmpty(message))
            {
                sbTrace.AppendLine("\n" + message + "\n");
            }

            // A top-level array gets no type header and no trailing newlines. Its elements print
            // without a property name because prop is null.
            if (obj.GetType().IsArray)
            {
                sbTrace.Append(
                    PrintPropertyArray(null, (Array)obj, level));
                return sbTrace.ToString();
            }

            PropertyInfo[] properties = obj.GetType().GetProperties();

            for (int i = 0; i <= level; i++)
            {
                sbTrace.Append("\t");
            }
            // The header is the short type name in braces after the indent, for example a tab then
            // "+{TaskCOM}" at level 0.
            sbTrace.AppendLine("+{" + obj.GetType().Name + "}");

            foreach (PropertyInfo prop in properties)
            {
                Type propType = prop.PropertyType;
                for (int i = 0; i <= level; i++)
                {
                    sbTrace.Append("\t");
                }

                // Example at level 0: an int? property Count holding 5 gets one tab here.
                // PrintPropertyValue then adds the bar, unwraps Nullable`1 to Int32 and matches
                // the Int32 case, giving "| Count(Int32) : 5".
                object propVal = prop.GetValue(obj);
                if(propVal == null)
                    sbTrace.AppendLine("| " + prop.Name + " (" + propType.Name + ") : null");
                else if (propType.IsArray)
                {
                    sbTrace.AppendLine("| " + prop.Name + " (" + propType.Name + ") : ");
                    Array arrayItems = propVal as Array;
                    sbTrace.Append(
                        PrintPropertyArray(prop, arrayItems, level));
                }
                else if (propType.Name.StartsWith("List"))
                {
                    // Type.Name of a generic list is "List`1", so this branch takes List<T> and
                    // any other type whose name begins with List. GenericTypeArguments[0] assumes
                    // the type has at least one type argument.
                    sbTrace.AppendLine("| " + prop.Name + " (List<" + propType.GenericTypeArguments[0]?.ToString() + ">) : ");
                    IList arrayItems = prop.GetValue(obj, null) as IList;
                    sbTrace.Append(
                        PrintPropertyList(prop, arrayItems, level));
                }
                else
                {
                    sbTrace.Append(
                        PrintPropertyValue(prop, propType, propVal, level));
                }


            }

            if (level == 0)
            {
                sbTrace.Append("\n\n\n\n");
            }

            return sbTrace.ToString();
        }

        private static string PrintPropertyList(PropertyInfo prop, IList valueList, int level, bool printBar = true)
        {
            StringBuilder sbTrace = new StringBuilder();

            int i = 0;
            // Each element's printed type comes from its runtime type, so elements must be
            // non-null. prop is passed on, so the property name is written again before every
            // element.
            foreach (var row in valueList)
            {

                for (int j = 0; j <= level; j++)
                {
                    sbTrace.Append("\t");
                }
                sbTrace.Append("|\t ");

                sbTrace.Append("[" + i.ToString() + "] ");
                sbTrace.Append(PrintPropertyValue(prop, row.GetType(), row, level, false));
                i++;
            }
            return sbTrace.ToString();
        }
        private static string PrintPropertyArray(PropertyInfo prop, Array valueArray, int level, bool printBar = true)
        {
            StringBuilder sbTrace = new StringBuilder();

            int i = 0;
            // This uses the same layout as PrintPropertyList: each element line is the indent, a
            // bar and tab, the zero-based index in brackets, then the value without a leading bar.
            foreach (var row in valueArray)
            {

                for (int j = 0; j <= level; j++)
                {
                    sbTrace.Append("\t");
                }
                sbTrace.Append("|\t ");

                sbTrace.Append("[" + i.ToString() + "] ");
                sbTrace.Append(PrintPropertyValue(prop, row.GetType(), row, level, false));
                i++;
            }
            return sbTrace.ToString();
        }
        private static string PrintPropertyValue(PropertyInfo prop, Type pType, object value, int level, bool printBar = true)
        {
            StringBuilder sbTrace = new StringBuilder();
            if (printBar)
                sbTrace.Append("| ");
            
            // Type.Name of int? is "Nullable`1", so the underlying type is taken from its single
            // generic argument before the switch below.
            if (pType.Name.StartsWith("Nullable"))
                pType = pType.GenericTypeArguments[0];

            if (prop != null)
                sbTrace.Append(prop.Name + "(" + pType.Name + ") : ");

            // Names come from Type.Name, so only "String", "Double", "Int32", "Int64",
            // "Boolean", "DateTime" and "DateTimeOffset" match; every other type goes to a nested dump.
            switch (pType.Name)
            {
                case "string":
                case "String":
                    // Strings are wrapped in quotes, and a null string prints as two quotes with
                    // nothing between.
                    sbTrace.AppendLine("\"" + value?.ToString() + "\"");
                    break;

                case "Long":
                case "Double":
                case "Int":
                case "Int32":
                case "Int64":
                case "Int32?":
                case "Boolean":
                case "DateTime":
                case "DateTimeOffset":
                    // value must be non-null here. These types print through their own ToString,
                    // so Double and date output follows the current culture.
                    sbTrace.AppendLine(value.ToString());
                    break;


                default:
                    // The blank line puts the nested dump below the property label.
                    sbTrace.AppendLine("");
                    // Unmatched types, including decimals, recurse one level deeper.
                    sbTrace.AppendLine(TraceObj(value, "", level + 1));
                    break;
            }
            return sbTrace.ToString();
        }

    }
    

}
