using HeadlessHost;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using SkiaSharp;

namespace QUAVOVIK.Tests;

/// <summary>
/// A window on the headless phone (stubs/HeadlessHost) as the tests use it: its screen read as text, waited for, typed
/// into and tapped as the user does.
/// </summary>
public abstract class PhoneScreen
{
    protected Window _window;

    public Screen Read() => HeadlessPlatform.Ui.Invoke(() =>
    {
        HeadlessPlatform.ShowPages(_window);
        return ScreenReader.Read(_window);
    });

    /// <summary>Waits until the screen shows the text (20 s at most: the test processes share the machine) and returns it.</summary>
    public async Task<Screen> See(string text)
    {
        for (var i = 0; i < 200; i++)
        {
            var screen = Read();
            if (screen.Text.Contains(text))
                return screen;
            await Task.Delay(100);
        }
        throw new Xunit.Sdk.XunitException($"\"{text}\" not seen on the screen:\n{Read().Text}");
    }

    public async Task Type(string entry, string text) =>
        Do(UserActions.Find((await See(entry)).Targets, entry, TargetKind.Entry), t => UserActions.Type(t, text));

    public async Task Tap(string text) =>
        Do(UserActions.Find((await See(text)).Targets, text, TargetKind.Button, TargetKind.Tappable, TargetKind.Item), UserActions.Tap);

    protected static void Do(Target target, Func<Target, string> action)
    {
        Assert.NotNull(target);
        HeadlessPlatform.Ui.Invoke(() => action(target));
    }

    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition());
    }

    /// <summary>A camera-sized photo on disk, as the phone's gallery gives it.</summary>
    public static string Photo(string name = "door")
    {
        var path = Path.Combine(Path.GetTempPath(), $"{name}-{Guid.NewGuid():N}.jpg");
        using var bitmap = new SKBitmap(4000, 3000);
        bitmap.Erase(SKColors.SteelBlue);
        using var file = File.Create(path);
        bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 95);
        return path;
    }

    /// <summary>Fills the diagnostics report's sensor details and message.</summary>
    public async Task FillReport()
    {
        await Type(CommonResources.DIAGNOSTIC_REPORT_OPERATOR_MODEL, "Slide 2000");
        await Type(CommonResources.DIAGNOSTIC_REPORT_LOCATION_PLACEHOLDER, "Hall B");
        await Type(CommonResources.DIAGNOSTIC_REPORT_MESSAGE_PLACEHOLDER, "The door opens by itself");
    }
}
