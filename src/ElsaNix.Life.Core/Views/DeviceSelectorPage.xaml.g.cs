using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Library.Common;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ElsaNix.Life.Core.Views
{
    [XamlFilePath("/Users/vsts/agent/2.136.1/work/1/s/ElsaNix.Life.Core/Views/DeviceSelectorPage.xaml")]
    public partial class DeviceSelectorPage
    {

        #pragma warning disable 0169, 0649
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.ListView devicesListView;
        #pragma warning restore 0169, 0649
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DeviceSelectorPage));
            devicesListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>((global::Xamarin.Forms.Element)this, "devicesListView");
        }
    }
}
