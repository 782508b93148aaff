// Stands in for Acr.UserDialogs: the settings of a progress dialog, set fluently.
using System;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Here the settings are readable only inside this assembly, while Acr.UserDialogs exposes them
    /// as public properties.
    /// </summary>
    public class ProgressDialogConfig
    {
        internal string Title { get; private set; }

        internal bool IsDeterministic { get; private set; }

        internal string CancelText { get; private set; }

        internal Action OnCancel { get; private set; }

        public ProgressDialogConfig SetTitle(string title)
        {
            this.Title = title;
            return this;
        }

        public ProgressDialogConfig SetIsDeterministic(bool isDeterministic)
        {
            this.IsDeterministic = isDeterministic;
            return this;
        }

        public ProgressDialogConfig SetCancel(string cancelText = null, Action onCancel = null)
        {
            this.CancelText = cancelText;
            this.OnCancel = onCancel;
            return this;
        }
    }
}
