/*
 * Picks a button image from the current UI culture and stores it as the app resource
 * "ButtonImageResource", then sets the main page to one of two shells depending on whether the app
 * controller requires a user account.
 */
using QUAVOVIK.Barracuda.Logic.Controller;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging.Messages;
using MetroLog.Maui;
using System.Globalization;



namespace QUAVOVIK.Barracuda.App
{
    public partial class App : Application
    {

        public App()
        {
            // Initialize and provide default values
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string cultureCode = culture.Name;
            string cultureIcon;


            // Lower-cases the name and checks for a substring, so "de-DE" matches; any other
            // culture, including the invariant culture's empty name, gets the English image.
            if (cultureCode.ToLower().Contains("de-de")) // language is german
            {
                cultureIcon = "dotnet_de.png";
            }
            else
            {
                cultureIcon = "dotnet_en.png";
            }
            
            InitializeComponent();

            // resource dictionary setup
            Resources.Add("ButtonImageResource", cultureIcon);

            // setup application 
            if (BaseAppController.Instance.IsUserAccountRequired) { MainPage = new AppShellWithUserAccount(); }
            else { MainPage = new AppShell(); }


        }


    }
}
