// Stands in for Xamarin.Forms: LayoutOptions, only the ones the project names.
namespace Xamarin.Forms
{
    public struct LayoutOptions
    {
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions("FillAndExpand");

        private readonly string name;

        private LayoutOptions(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return this.name ?? string.Empty;
        }
    }
}
