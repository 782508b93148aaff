// Stands in for Xamarin.Forms.Xaml: XamlFilePathAttribute, which the generated page code carries.
using System;

namespace Xamarin.Forms.Xaml
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath)
        {
            this.FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
