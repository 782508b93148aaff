using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Library.Common;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ElsaNix.Life.Core.Views
{
    [XamlFilePath("/Users/vsts/agent/2.136.1/work/1/s/ElsaNix.Life.Core/Views/SettingsPage.xaml")]
    public partial class SettingsPage
    {

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SettingsPage));
        }
    }
}
