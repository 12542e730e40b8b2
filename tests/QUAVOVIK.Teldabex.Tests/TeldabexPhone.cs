using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using QUAVOVIK.Teldabex.App;
using QUAVOVIK.Tests;

namespace QUAVOVIK.Teldabex.Tests;

public sealed class TeldabexPhone() : TeldabexAppPhone(MauiProgram.CreateMauiApp);

/// <summary>
/// The Teldabex app on the headless phone. Its 3D viewer serves its page on the fixed port 8080 (021 WebViewServerManager)
/// from the first connection until the app ends: one such app at a time on this machine (the test projects run in
/// parallel processes), its server stopped at its end as the app's container would.
/// </summary>
public abstract class TeldabexAppPhone(Func<MauiApp> createMauiApp) : AppPhone(createMauiApp, () => new AppShell())
{
    private FileStream _viewerPort;

    public override async Task InitializeAsync()
    {
        var lockFile = Path.Combine(Path.GetTempPath(), "quavovik-viewer-8080.lock");
        while (_viewerPort == null)
            try { _viewerPort = new FileStream(lockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
            catch (IOException) { await Task.Delay(200); }
        await base.InitializeAsync();
    }

    public override async Task DisposeAsync()
    {
        await base.DisposeAsync();
        Services.GetRequiredService<I3DViewerServerManager>().StopServer();
        _viewerPort.Dispose();
    }
}
