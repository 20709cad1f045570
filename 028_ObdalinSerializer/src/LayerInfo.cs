/*
 * Holds one parsed segment of an input path: its position, the property name without any "[n]"
 * suffix, and, for array members, the parsed index.
 */
namespace Obdalin.Serializer
{
    public class LayerInfo
    {
        public string PropertyName { get; set; }
        public int CurrentLayer { get; set; }

        public bool IsArrayMember { get; set; }
        public int CurrentArrayIndex { get; set; }
        private bool isProcessed { get; set; }

        /// <summary>
        /// Public view of the private isProcessed property; nothing in this class sets it.
        /// </summary>
        public bool IsProcessed { get => isProcessed; set => isProcessed = value; }

        public LayerInfo(int currentLayer, string propertyName)
        {
            this.CurrentLayer = currentLayer;
            this.PropertyName = propertyName;
            IsArrayMember = false;
            // -1 marks a segment that named no array element.
            CurrentArrayIndex = -1;
        }
        public LayerInfo(int currentLayer, string propertyName, bool IsArrayMember,int currentArrayIndex)
        {
            this.CurrentLayer = currentLayer;
            this.PropertyName = propertyName;
            this.IsArrayMember = IsArrayMember;
            CurrentArrayIndex = currentArrayIndex;
        }
    }
}
