// Stands in for Xamarin.Forms: Label, a text that may be bound.
namespace Xamarin.Forms
{
    public class Label : View
    {
        public string Text
        {
            get { return this.GetValue<string>(nameof(this.Text)); }
            set { this.SetValue(nameof(this.Text), value); }
        }
    }
}
