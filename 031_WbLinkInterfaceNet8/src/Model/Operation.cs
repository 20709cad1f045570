using System.ComponentModel;

namespace WbLinkInterfaceNet8.Model
{
    /// <summary>
    /// A line of the older window's operations list (shown through ToString); OperationColor turns
    /// "green" when the operation is done.
    /// </summary>
    public class Operation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string operationColor = "black";

        public Operation(string operationName)
        {
            OperationName = operationName;
        }

        public string OperationName { get; set; }

        public string OperationColor
        {
            get => operationColor;
            set { operationColor = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OperationColor))); }
        }

        public override string ToString() => OperationName;
    }

    /// <summary>A line of the older window's fatal errors list.</summary>
    public class FatalError
    {
        public string FatalErrorMessage { get; set; }

        public override string ToString() => FatalErrorMessage;
    }

    /// <summary>A line of the older window's warnings list; WarningColor is "green" when resolved, else "red".</summary>
    public class Warning
    {
        public string WarningName { get; set; }
        public string WarningColor { get; set; }

        public override string ToString() => WarningName;
    }

    /// <summary>A field link of the Cubic import: link type, reference, Obdalin name and Cubic name.</summary>
    public class LnkZone
    {
        public string LnkType { get; set; }
        public string Ref { get; set; }
        public string WbName { get; set; }
        public string CbName { get; set; }
    }
}
