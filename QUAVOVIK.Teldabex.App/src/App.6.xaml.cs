using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.GUI.Common.Theme;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.Ecosystem.Common;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.Teldabex.Dump;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.GUI.CustomTools.Theme;
using QUAVOVIK.Teldabex.Logic.ModuleHandling.Decorator;
using QUAVOVIK.Teldabex.Logic.Common;

namespace QUAVOVIK.Teldabex.App;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        var sentryControl = new Sentry("https://YOUR_SENTRY_KEY@sentry.example/YOUR_PROJECT_ID");
        sentryControl.InitSentry();

        Logic.Logger.OnLogMessage += Logger_OnLogMessage; ;

        var theme = new ThemeManager();
        SetTheme();

        InitTranslation();

        var sensor = new QUAVOVIK.MAUI.Common.SensorSettings.SensorSettings();
        sensor.StartSensorSettings();

        MainPage = new AppShell();
    }

    private static void Logger_OnLogMessage(object sender, Logic.Logger.LoggerLogMessageEventArgs e)
    {
#if DEBUG
        System.Diagnostics.Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " : " + e.Message);
#endif

        TeldabexLogger.Add(e.Message);
    }

    public void SetTheme()
    {
        var resourceDictionaryController = new ResourceDictionaryController();

        var myThemeContainer = new ThemeContainer(Color.FromArgb("#000103"), Color.FromArgb("#99a2ad"), Color.FromArgb("#505f6d"), Color.FromArgb("#FFFFFF"), Colors.OrangeRed, Colors.White);
        var myThemeContainer2 = new ThemeContainer(Color.FromArgb("#043927"), Color.FromArgb("#F5F5DC"), Color.FromArgb("#508f6d"), Color.FromArgb("#FFFFFF"), Colors.GreenYellow, Colors.White);


        var myDefaultSelectionColorContainer = new DefaultSelectionColorContainer
        {
            EffectCellSelectedBackgroundColor = Color.FromArgb("#2B4C7E"),
            EffectListViewSelectedBackgroundColor = Color.FromArgb("#2B4C7E")
        };

        resourceDictionaryController.AddCustomizedColor(myThemeContainer);
        resourceDictionaryController.AddCustomizedColor(myThemeContainer2);
        resourceDictionaryController.AddDefaultSelectionColor(myDefaultSelectionColorContainer);

        ImageSourceTable.Add(Colors.White.ToString(), AppImages.colored_light_mode);
        ImageSourceTable.Add(Colors.Black.ToString(), AppImages.colored_reverse_mode);

        BaseCell.DefaultHighlightColor = (Color)Resources["PrimaryLightColor"];
        BaseCell.DefaultUnhighlightColor = (Color)Resources["WhiteColor"];
    }

    public void InitTranslation()
    {
        var translationPathTools = Path.Combine(AppInfo.PackageName, TranslationTable.TranslationFolder, "Tools");
        var translationPath = Path.Combine(AppInfo.PackageName, TranslationTable.TranslationFolder, "App");

        // register Translation Dictionary Provider - App
        var appCulture = TranslationTable.GetDeviceCulture();
        var appTranslationProviderWithFallback = new TranslationDictionaryProviderService(translationPath, appCulture, TranslationTable.DefaultCulture);

        TranslationDictionaryProviderService.DefaultId = AppConstants._translationProvider;
        TranslationDictionaryProviderManager.RegisterDictionary(TranslationDictionaryProviderService.DefaultId,
            appTranslationProviderWithFallback);

        // register Translation Dictionary Provider - Tools
        var toolsCulture = TranslationTable.GetDeviceCulture();
        var toolsTranslationProviderWithFallback = new TranslationDictionaryProviderService(translationPathTools, toolsCulture, TranslationTable.DefaultCulture);

        TranslationDictionaryProviderService.DefaultId = AppConstants._translationProviderTools;
        TranslationDictionaryProviderManager.RegisterDictionary(TranslationDictionaryProviderService.DefaultId,
            toolsTranslationProviderWithFallback);

        var translationServiceWithMockedfallback = TranslationDictionaryProviderManager.GetDictionary(TranslationDictionaryProviderService.DefaultId);

        // Add the custom binding for Search to the WholeWordSearchBinding instance
        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
            .AddCustomBinding("Search",
                "QUAVOVIK.MAUI.CommonItems.LanguageSupport.Search");
        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
            .AddCustomBinding("Measurement Series Changed",
                $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.MeasurementSeriesChanged}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
            .AddCustomBinding("Not Found Measurement Series Changed",
                $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.NotFoundMeasurementSeriesChanged}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
         .AddCustomBinding("Show Values",
             $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.Showvalues}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
           .AddCustomBinding("Hide Values",
               $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.Hidevalues}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
          .AddCustomBinding("Show Placeholder",
              $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.ShowPlaceholder}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
         .AddCustomBinding("Hide Placeholder",
             $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.HidePlaceholder}");

        ((WholeWordSearchBinding)TranslationIcuExtension.WholeWordSearchBinding)
        .AddCustomBinding("Open Folder",
            $"QUAVOVIK.MAUI.CommonItems.LanguageSupport.{Search.OpenFolder}");

        // Add the external fallback callback
        ((TranslationDictionaryProviderService)(object)translationServiceWithMockedfallback).SetExternalFallback((key) =>
        {
            // Custom logic to return values for specific keys you registered
            return AppTranslationTable.GetTranslation(key);
        });

        ((TranslationDictionaryProviderService)(object)translationServiceWithMockedfallback).SetExternalFallback((key) =>
        {
            return ToolsTranslationTable.GetTranslation(key);
        });
    }
}
