/*
 * Tracks a walk through a nested object graph: a running object count checked against a maximum,
 * and a backslash-separated path of property names, with optional [n] indexes, that names where
 * the walk currently stands. The public AddObject overloads are the entry points. Depending on the
 * overload and the property type, each may count an object at the child depth, and the two
 * PropertyInfo overloads then rewrite the path for the given depth. A target path given to a
 * constructor is split once into DicInputPathParsed, keyed by depth. IsRightProperty then compares
 * a property's name with the expected segment at that depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Serializer
{
    public class CalculateCountingObj
    {
        /// <summary>
        /// Upper bound used by IsComeToLimited; the count may reach one more than this before the
        /// limit is reported.
        /// </summary>
        private int maximumQuantity;
        /// <summary>
        /// Starts at 1, not 0, and grows by one for each counted object.
        /// </summary>
        private int countingCurrent = 1;
        private string currentPath;
        public int MaximumQuantity
        {
            get
            {
                return maximumQuantity;
            }
        }
        public string CurrentPath
        {
            get
            {
                return currentPath;
            }
        }
        public int CountingCurrent
        {
            get
            {
                return countingCurrent;
            }
        }
        /// <summary>
        /// Per-depth tally of counted objects, keyed by the layer passed to IncreseCountingObj.
        /// </summary>
        private IDictionary<int, int> dicLayerCountingObj=new Dictionary<int, int>();
        public string InputPath;
        public int currentLayer;
        /// <summary>
        /// Filled only by the constructors that receive a non-empty input path; it stays empty
        /// otherwise.
        /// </summary>
        public IDictionary<int,LayerInfo> DicInputPathParsed = new Dictionary<int, LayerInfo>();
        /// <summary>
        /// True only once countingCurrent is above maximumQuantity + 1. Example with
        /// maximumQuantity 3: the count starts at 1 and is 4 after three counted objects, which is
        /// not over 4. After the fourth it is 5, and this reports true.
        /// </summary>
        public bool IsComeToLimited()
        {
            if (countingCurrent>(maximumQuantity+1))
            {
                return true;
            }
            return false;
        }
        public CalculateCountingObj(int maximumQuantity)
        {
            this.maximumQuantity = maximumQuantity;
            this.InputPath = string.Empty;
            this.currentPath = string.Empty;
            countingCurrent = 1;
            currentLayer = 0;
        }
        public CalculateCountingObj(int maximumQuantity,string inputPath)
        {
            this.maximumQuantity = maximumQuantity;
            this.InputPath = inputPath;
            if (!string.IsNullOrEmpty(inputPath))
            {
                this.ParseInputStringToDictionary(inputPath);
            }
            this.currentPath = string.Empty;
            countingCurrent = 1;
            currentLayer = 0;
        }
        /// <summary>
        /// The count resumes after the inputCountingObj records already counted, and InputPath
        /// holds the given path.
        /// </summary>
        public CalculateCountingObj(int maximumQuantity,int inputCountingObj, string inputPath)
        {
            this.maximumQuantity = maximumQuantity;
            // Example: inputCountingObj 10 makes the count start at 11, as if ten objects had
            // already been counted here.
            this.countingCurrent = inputCountingObj + 1;
            if (!string.IsNullOrEmpty(inputPath))
            {
                this.ParseInputStringToDictionary(inputPath);
            }
            this.currentPath = string.Empty;
            this.InputPath = inputPath;
            currentLayer = 0;
        }
        /// <summary>
        /// Restores a saved position. No input path is parsed here, so InputPath stays null and
        /// DicInputPathParsed stays empty.
        /// </summary>
        public CalculateCountingObj(int maximumQuantity
            ,string currentPath
            ,int countingCurrent
            ,int currentLayer)
        {
            this.maximumQuantity = maximumQuantity;
            this.currentPath = currentPath;
            this.countingCurrent = countingCurrent;
            this.currentLayer = currentLayer;
        }
        
        private void ParseInputStringToDictionary(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                throw new Exception("input path could not empty");
            }
            // Each backslash-separated segment becomes one layer keyed by its position. Example:
            // Order\Lines[2]\Item gives 0 → Order, 1 → Lines with index 2, and 2 → Item.
            var values = inputString.Split('\\');
            if (values.Any())
            {
                for (int i = 0; i < values.Count(); i++)
                {
                    if (values[i].Contains('[') && values[i].Contains(']'))
                    {
                        var IndexOfLeftParentheses = values[i].IndexOf('[');
                        var IndexOfRightParentheses = values[i].IndexOf(']');
                        // The text between the first '[' and the first ']' must parse as a 16-bit
                        // integer; otherwise Convert.ToInt16 throws FormatException or
                        // OverflowException.
                        var indexMember = Convert.ToInt16(values[i]
                            .Substring(IndexOfLeftParentheses + 1,
                            IndexOfRightParentheses - IndexOfLeftParentheses - 1));
                        DicInputPathParsed.Add(i,
                            new LayerInfo(
                                        i,
                                        values[i].Substring(0,IndexOfLeftParentheses),
                                        true,
                                        indexMember
                                        )
                                   );

                    }
                    else
                    {
                        DicInputPathParsed.Add(i, new LayerInfo(i, values[i]));
                    }

                }
            }
        }
        /// <summary>
        /// Keeps the rule that segment k of currentPath holds the name at layer k; an empty path
        /// simply becomes the name.
        /// </summary>
        void AddObject(string objectName,int inputCurrentLayer)
        {
            // if parameter input's string is empty
            if (string.IsNullOrEmpty(currentPath))
            {
                currentPath = objectName;
            }
            else
            {
                // Compares the new layer with the depth of the last segment (count - 1). A
                // shallower layer keeps only the segments above it: A\B\C at layer 1 with X
                // becomes A\X.
                var tempPath = currentPath.Split('\\');
                //same level
                if (tempPath.Count() - 1 == inputCurrentLayer)
                {
                    // Same depth replaces the last segment, so A\B at layer 1 with C becomes A\C.
                    tempPath[inputCurrentLayer] = objectName;
                    currentPath = string.Join("\\", tempPath);
                }
                //down level
                else if (tempPath.Count() - 1 > inputCurrentLayer)
                {
                    // Keeps the segments above inputCurrentLayer and puts objectName at that depth.
                    currentPath = RemoveFromIndex(tempPath, inputCurrentLayer) + "\\" + objectName;
                }
                //go up level
                else if (tempPath.Count() - 1 < inputCurrentLayer)
                {
                    // A deeper layer appends the name once, even if inputCurrentLayer skips
                    // depths. For example, A at layer 3 with X becomes A\X, which has only two
                    // segments.
                    currentPath = currentPath + "\\" + objectName;
                }
            }
            // Strips the leading separator left when RemoveFromIndex keeps zero segments: A\B at
            // layer 0 with X gives \X, which is trimmed to X.
            currentPath = currentPath.TrimStart('\\');
            this.currentLayer = inputCurrentLayer;
        }
        /// <summary>
        /// Counts an object at the child depth (inputCurrentLayer + 1) only when the property type
        /// is BaseOM or derives from it; the path is updated for every property.
        /// </summary>
        public void AddObject(PropertyInfo propInfo, int inputCurrentLayer)
        {
            if (propInfo.PropertyType.IsSubclassOf(typeof(BaseOM)) || (propInfo.PropertyType == typeof(BaseOM)))
            {
                var tempLayer = inputCurrentLayer;
                tempLayer++;
                this.IncreseCountingObj(tempLayer);
            }
            this.AddObject(propInfo.Name, inputCurrentLayer);
        }
        /// <summary>
        /// Adds one to the overall count and one to the given layer's tally, starting that layer's
        /// entry at 1.
        /// </summary>
        void IncreseCountingObj(int inputCurrentLayer)
        {
            countingCurrent++;
            if (dicLayerCountingObj.ContainsKey(inputCurrentLayer))
            {
                dicLayerCountingObj[inputCurrentLayer]++;
            }
            else
            {
                dicLayerCountingObj.Add(inputCurrentLayer, 1);
            }
        }
        /// <summary>
        /// Counts at the child depth whatever the property type is, and writes the segment as
        /// Name[index], for example Lines[2].
        /// </summary>
        public void AddObject(PropertyInfo propInfo, int inputCurrentLayer, int indexArray)
        {
            inputCurrentLayer++;
            this.IncreseCountingObj(inputCurrentLayer);
            inputCurrentLayer--;
            this.AddObject(propInfo.Name + "[" + indexArray + "]", inputCurrentLayer);
        }
        /// <summary>
        /// Only the root (layer 0) is counted. At any other layer the call does nothing, and
        /// currentPath is never touched.
        /// </summary>
        public void AddObject(BaseOM obj, int inputCurrentLayer)
        {
            if (inputCurrentLayer == 0)
            {
                this.IncreseCountingObj(inputCurrentLayer);

            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when no input path was parsed or currentDept is
        /// past its last segment. It returns true only when that segment's PropertyName equals the
        /// property's name.
        /// </summary>
        public bool IsRightProperty(int currentDept, PropertyInfo propertyInfo)
        {
            if (DicInputPathParsed[currentDept].PropertyName == propertyInfo.Name)
            {
                return true;
            }

            var objectType = propertyInfo.PropertyType.GetGenericArguments().FirstOrDefault();
            if (objectType != null
                && propertyInfo.PropertyType.IsGenericType
                && objectType.IsSubclassOf(typeof(BaseOM))
                && DicInputPathParsed[currentDept].PropertyName == propertyInfo.Name)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Joins the first index segments with backslashes, so index 0 yields an empty string. It
        /// throws when index is past the last segment, for example 3 for a three-segment array.
        /// </summary>
        private string RemoveFromIndex(string[] inputStringArray, int index)
        {
            if (inputStringArray == null)
            {
                throw new Exception("input string array cannot be null or empty");
            }
            if (inputStringArray.Count() - 1 < index)
            {
                throw new Exception("Index is out of boundary");
            }
            
            return string.Join("\\", inputStringArray, 0, index);
        }
    }
}
