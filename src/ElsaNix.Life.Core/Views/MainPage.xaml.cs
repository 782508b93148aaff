/*
 * Main tab page, bound to the main view model, which is registered as a singleton and resolved
 * when the page is created.
 */
using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Library.Common;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaNix.Life.Core.Views
{
    public partial class MainPage : ContentPage
    {
        private readonly IMainViewModel viewModel;
    
        public MainPage()
        {
            InitializeComponent();
            viewModel = Application.Current.GetInstance<IMainViewModel>();
            BindingContext = viewModel;
        }
    }
}
