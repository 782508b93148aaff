/*
 * Login screen whose button asks the shared AuthenticationService to log in; App switches pages
 * when the authentication status changes.
 */
using ElsaNix.Life.Core.Common;
using ElsaNix.Library.Common;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaNix.Life.Core.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
        void Login_Pressed(object sender, EventArgs e)
        {
            Application.Current.GetInstance<AuthenticationService>().LogIn();
        }
    }
}
