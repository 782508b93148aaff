// Stands in for Xamarin.Forms: Cell and TextCell, a list item's look.
namespace Xamarin.Forms
{
    public class Cell : Element
    {
    }

    public class TextCell : Cell
    {
        public string Text
        {
            get { return this.GetValue<string>(nameof(this.Text)); }
            set { this.SetValue(nameof(this.Text), value); }
        }
    }
}
