using System;
using System.Windows.Forms;

namespace ObdaLin.Library.DP.UIHelper.Controls.Wizard
{
    /// <summary>
    /// A page of a wizard, shown by the host form: it is given the shared data when it is shown (Bind)
    /// and writes it back when the user goes on (Next returns false to stay on the page).
    /// </summary>
    public abstract class IWizardPage<T> : UserControl
    {
        public abstract void Bind(T data);

        public abstract String GetTitle();

        public abstract String GetDescription();

        public abstract Boolean Next(T data);

        /// <summary>
        /// Called once the page has its final size, before Bind.
        /// </summary>
        public virtual void SetSizePosition() { }
    }
}
