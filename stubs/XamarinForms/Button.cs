// Stands in for Xamarin.Forms: Button; the host taps it with SendPressed and SendClicked, as a phone's touch would.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Button : View
    {
        public event EventHandler Clicked;

        public event EventHandler Pressed;

        public string Text
        {
            get { return this.GetValue<string>(nameof(this.Text)); }
            set { this.SetValue(nameof(this.Text), value); }
        }

        public ICommand Command
        {
            get { return this.GetValue<ICommand>(nameof(this.Command)); }
            set { this.SetValue(nameof(this.Command), value); }
        }

        public void SendPressed()
        {
            this.Pressed?.Invoke(this, EventArgs.Empty);
        }

        public void SendClicked()
        {
            this.Clicked?.Invoke(this, EventArgs.Empty);
            ICommand command = this.Command;
            // The command receives null here, whereas Xamarin.Forms passes the button's
            // CommandParameter.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
