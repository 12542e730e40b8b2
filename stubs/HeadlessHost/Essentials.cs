// Headless stand-in for the phone platform: plain working MAUI Essentials where net10.0 only throws
// (Preferences, SecureStorage, FileSystem, Launcher, Browser, Email, PhoneDialer, Share, DeviceInfo, AppInfo,
// Connectivity, Geolocation, MediaPicker).
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace HeadlessHost;

/// <summary>A JSON file of string values per (shared name, key), written on each change.</summary>
sealed class JsonStore
{
    readonly string _path;
    readonly object _lock = new();
    readonly Dictionary<string, Dictionary<string, string>> _data;

    public JsonStore(string path)
    {
        _path = path;
        _data = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path)) ?? new()
            : new();
    }

    Dictionary<string, string> Section(string name)
    {
        name ??= "";
        if (!_data.TryGetValue(name, out var section))
            _data[name] = section = new();
        return section;
    }

    public bool TryGet(string shared, string key, out string value)
    {
        lock (_lock)
            return Section(shared).TryGetValue(key, out value);
    }

    public void Set(string shared, string key, string value)
    {
        lock (_lock)
        {
            if (value == null)
                Section(shared).Remove(key);
            else
                Section(shared)[key] = value;
            Save();
        }
    }

    public bool Remove(string shared, string key)
    {
        lock (_lock)
        {
            var removed = Section(shared).Remove(key);
            Save();
            return removed;
        }
    }

    public void Clear(string shared)
    {
        lock (_lock)
        {
            Section(shared).Clear();
            Save();
        }
    }

    void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
        var tmp = _path + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(_data, new JsonSerializerOptions { WriteIndented = true }));
        File.Move(tmp, _path, true);
    }
}

sealed class FilePreferences : IPreferences
{
    readonly JsonStore _store;

    public FilePreferences(string path) => _store = new JsonStore(path);

    public bool ContainsKey(string key, string sharedName = null) => _store.TryGet(sharedName, key, out _);

    public void Remove(string key, string sharedName = null) => _store.Remove(sharedName, key);

    public void Clear(string sharedName = null) => _store.Clear(sharedName);

    /// <summary>
    /// Any other value type is stored through its invariant ToString here, whereas MAUI's
    /// Preferences throws NotSupportedException for types it does not support.
    /// </summary>
    public void Set<T>(string key, T value, string sharedName = null) =>
        _store.Set(sharedName, key, value switch
        {
            null => null,
            DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
            DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString(),
        });

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        if (!_store.TryGet(sharedName, key, out var text))
            return defaultValue;
        try
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object value = type == typeof(string) ? text
                : type == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
                : type == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
                : type.IsEnum ? Enum.Parse(type, text)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return (T)value;
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }
}

/// <summary>Secure storage kept in a plain JSON file of the data folder (nothing here to encrypt it with).</summary>
sealed class FileSecureStorage : ISecureStorage
{
    readonly JsonStore _store;

    public FileSecureStorage(string path) => _store = new JsonStore(path);

    public Task<string> GetAsync(string key) => Task.FromResult(_store.TryGet(null, key, out var v) ? v : null);

    public Task SetAsync(string key, string value)
    {
        _store.Set(null, key, value);
        return Task.CompletedTask;
    }

    public bool Remove(string key) => _store.Remove(null, key);

    public void RemoveAll() => _store.Clear(null);
}

sealed class HeadlessFileSystem : IFileSystem
{
    readonly string _dataFolder;

    public HeadlessFileSystem(string dataFolder) => _dataFolder = dataFolder;

    /// <summary>
    /// These folders lie under the given data folder and are created on each read, instead of being
    /// the platform's own cache and app data folders.
    /// </summary>
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(_dataFolder, "cache")).FullName;

    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(_dataFolder, "appdata")).FullName;

    /// <summary>App package files are the files of the app's output folder (MAUI raw assets also under Resources/Raw).</summary>
    static string PackagePath(string filename)
    {
        var name = filename.Replace('\\', '/').TrimStart('/');
        var direct = Path.Combine(AppContext.BaseDirectory, name);
        return File.Exists(direct) ? direct : Path.Combine(AppContext.BaseDirectory, "Resources", "Raw", name);
    }

    public Task<Stream> OpenAppPackageFileAsync(string filename)
    {
        var path = PackagePath(filename);
        if (!File.Exists(path))
            throw new FileNotFoundException($"App package file not found: {filename}", path);
        return Task.FromResult<Stream>(File.OpenRead(path));
    }

    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackagePath(filename)));
}

/// <summary>Launcher, browser, e-mail, phone dialer and share sheet: they print what they would open.</summary>
sealed class PrintingLaunchers : ILauncher, IBrowser, IEmail, IPhoneDialer, IShare
{
    static Task<bool> Print(string what)
    {
        HeadlessPlatform.Say("[phone] " + what);
        return Task.FromResult(true);
    }

    /// <summary>
    /// Every launcher, browser, e-mail, dialer and share call reports success without opening
    /// anything, and CanOpenAsync accepts any URI, where the platform implementations can answer
    /// false.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) => Print("would open " + uri);
    public Task<bool> OpenAsync(OpenFileRequest request) => Print("would open file " + request?.File?.FullPath);
    public Task<bool> TryOpenAsync(Uri uri) => Print("would open " + uri);
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Print("would open in the browser " + uri);

    public bool IsComposeSupported => true;
    public Task ComposeAsync(EmailMessage message) =>
        Print($"would write an e-mail to {string.Join(", ", message?.To ?? new())} subject \"{message?.Subject}\": {message?.Body}"
              + (message?.Attachments?.Count > 0 ? $" (+{message.Attachments.Count} attachments)" : ""));

    public bool IsSupported => true;
    public void Open(string number) => Print("would call " + number);

    public Task RequestAsync(ShareTextRequest request) => Print($"would share \"{request?.Title}\": {request?.Text} {request?.Uri}");
    public Task RequestAsync(ShareFileRequest request) => Print($"would share the file {request?.File?.FullPath}");
    public Task RequestAsync(ShareMultipleFilesRequest request) =>
        Print($"would share the files {string.Join(", ", request?.Files?.Select(f => f.FullPath) ?? [])}");
}

sealed class HeadlessDeviceInfo : IDeviceInfo
{
    public HeadlessDeviceInfo(DevicePlatform platform) => Platform = platform;

    /// <summary>
    /// These are fixed answers for a virtual phone with the host's OS version, unlike MAUI, which
    /// reads model, manufacturer, idiom and device type from the device.
    /// </summary>
    public string Model => "Headless";
    public string Manufacturer => "QUAVOVIK host";
    public string Name => Environment.MachineName;
    public string VersionString => Version.ToString();
    public Version Version => Environment.OSVersion.Version;
    public DevicePlatform Platform { get; }
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

sealed class HeadlessAppInfo : IAppInfo
{
    public HeadlessAppInfo(Assembly app)
    {
        var name = app?.GetName();
        Name = app?.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? name?.Name ?? "App";
        PackageName = name?.Name ?? "app";
        var version = name?.Version ?? new Version(1, 0);
        var informational = app?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        VersionString = informational?.Split('+')[0] ?? version.ToString(3);
        Version = version;
        // BuildString is the assembly version's build number here, not the platform's bundle
        // version or version code.
        BuildString = version.Build.ToString(CultureInfo.InvariantCulture);
    }

    public string PackageName { get; }
    public string Name { get; }
    public string VersionString { get; }
    public Version Version { get; }
    public string BuildString { get; }
    public void ShowSettingsUI() => HeadlessPlatform.Say("[phone] would show the app's settings");
    /// <summary>
    /// The theme is always Light here, where MAUI follows the system setting.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

sealed class HeadlessConnectivity : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => NetworkAccess == NetworkAccess.None ? [] : [ConnectionProfile.Ethernet];
    public NetworkAccess NetworkAccess => HeadlessPlatform.NetworkAccess;
    /// <summary>
    /// This event is never raised here, even when HeadlessPlatform.NetworkAccess changes, unlike
    /// MAUI, which raises it on each change of the connection.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
}

/// <summary>No position is known, unless QUAVOVIK_HOST_LOCATION="latitude,longitude" gives one.</summary>
sealed class HeadlessGeolocation : IGeolocation
{
    readonly Location _location;

    public HeadlessGeolocation(string setting)
    {
        var parts = setting?.Split(',');
        if (parts?.Length == 2
            && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
            && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            _location = new Location(lat, lon) { Timestamp = DateTimeOffset.Now };
    }

    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(_location);
    /// <summary>
    /// The request and the cancellation token are ignored: the same fixed location, or null, comes
    /// back at once.
    /// </summary>
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(_location);
    public bool IsListeningForeground { get; private set; }
    public bool IsEnabled => _location != null;
    /// <summary>
    /// LocationChanged is never raised here, so listening succeeds when a location is set but sends
    /// no updates, unlike MAUI.
    /// </summary>
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged;
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed;

    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request)
    {
        IsListeningForeground = _location != null;
        return Task.FromResult(IsListeningForeground);
    }

    public void StopListeningForeground() => IsListeningForeground = false;
}

/// <summary>The camera and the gallery: the user types the path of a file (`pickfile PATH`), or `back` to cancel.</summary>
sealed class TypedPathMediaPicker : IMediaPicker
{
    public bool IsCaptureSupported => true;

    static async Task<FileResult> Ask(string what)
    {
        var path = await HeadlessPlatform.AskAsync(new HeadlessQuestion(QuestionKind.MediaPicker, what, "type: pickfile <path>", [], null, null));
        if (string.IsNullOrWhiteSpace(path))
            return null;
        path = Path.GetFullPath(path.Trim());
        if (!File.Exists(path))
        {
            HeadlessPlatform.Say($"[phone] no such file: {path}");
            return null;
        }
        return ReadableFile.Create(path);
    }

    /// <summary>
    /// The multi-pick calls return at most one file, and every options argument is ignored.
    /// </summary>
    static async Task<List<FileResult>> AskMany(string what) => (await Ask(what)) is { } f ? [f] : [];

    public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask("pick a photo");
    public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask("take a photo");
    public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Ask("pick a video");
    public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Ask("record a video");
    public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => AskMany("pick photos");
    public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => AskMany("pick videos");
}

/// <summary>
/// A FileResult that can be read: on net10.0 FileBase.OpenReadAsync ends in an internal virtual that throws, so a
/// subclass made at run time (in an assembly that skips access checks to Essentials) overrides it to open the file.
/// </summary>
public static class ReadableFile
{
    static readonly Lazy<Type> Made = new(Build);

    public static FileResult Create(string path) => (FileResult)Activator.CreateInstance(Made.Value, path, ContentType(path));

    public static Task<Stream> Open(string path) => Task.FromResult<Stream>(File.OpenRead(path));

    static string ContentType(string path) => Path.GetExtension(path).ToLowerInvariant() switch
    {
        ".jpg" or ".jpeg" => "image/jpeg",
        ".png" => "image/png",
        ".gif" => "image/gif",
        ".mp4" => "video/mp4",
        ".txt" => "text/plain",
        ".json" => "application/json",
        ".pdf" => "application/pdf",
        _ => "application/octet-stream",
    };

    static Type Build()
    {
        var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("HeadlessHost.Files"), AssemblyBuilderAccess.Run);
        var module = assembly.DefineDynamicModule("HeadlessHost.Files");
        var attribute = module.DefineType("System.Runtime.CompilerServices.IgnoresAccessChecksToAttribute",
            TypeAttributes.Public | TypeAttributes.Class, typeof(Attribute));
        var attributeCtor = attribute.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, [typeof(string)]);
        var il = attributeCtor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, typeof(Attribute).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)!);
        il.Emit(OpCodes.Ret);
        var attributeType = attribute.CreateType();
        assembly.SetCustomAttribute(new CustomAttributeBuilder(attributeType.GetConstructor([typeof(string)])!, [typeof(FileBase).Assembly.GetName().Name]));

        var type = module.DefineType("ReadableFileResult", TypeAttributes.Public | TypeAttributes.Class, typeof(FileResult));
        var ctor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, [typeof(string), typeof(string)]);
        il = ctor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Ldarg_2);
        il.Emit(OpCodes.Call, typeof(FileResult).GetConstructor([typeof(string), typeof(string)])!);
        il.Emit(OpCodes.Ret);
        var baseOpen = typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var open = type.DefineMethod(baseOpen.Name, MethodAttributes.Assembly | MethodAttributes.Virtual | MethodAttributes.HideBySig,
            typeof(Task<Stream>), Type.EmptyTypes);
        il = open.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, typeof(FileBase).GetProperty(nameof(FileBase.FullPath))!.GetMethod!);
        il.Emit(OpCodes.Call, typeof(ReadableFile).GetMethod(nameof(Open))!);
        il.Emit(OpCodes.Ret);
        type.DefineMethodOverride(open, baseOpen);
        return type.CreateType();
    }
}
