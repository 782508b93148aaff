// Stands in for Xamarin.Forms.Xaml: LoadFromXaml, which the generated InitializeComponent calls.
using System;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            new XamlLoader(view, callingType).Load();
            return view;
        }
    }
}
