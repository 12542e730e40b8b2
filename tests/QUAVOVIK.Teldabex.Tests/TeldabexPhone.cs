using QUAVOVIK.Teldabex.App;
using QUAVOVIK.Tests;

namespace QUAVOVIK.Teldabex.Tests;

public sealed class TeldabexPhone() : AppPhone(MauiProgram.CreateMauiApp, () => new AppShell());
