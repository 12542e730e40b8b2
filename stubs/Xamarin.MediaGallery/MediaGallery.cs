// Stand-in for Xamarin.MediaGallery's NativeMedia.MediaGallery (package Xamarin.MediaGallery, not served here):
// PickAsync hands on to MAUI's MediaPicker; null when the user cancels.
namespace NativeMedia;

public enum MediaFileType
{
    Image
}

public interface IMediaFile
{
    string NameWithoutExtension { get; }

    string Extension { get; }

    Task<Stream> OpenReadAsync();
}

public interface IMediaPickResult
{
    IEnumerable<IMediaFile> Files { get; }
}

public static class MediaGallery
{
    /// <summary>
    /// Ignores selectionLimit and types, picking one photo; the library allows up to selectionLimit
    /// files of those types.
    /// </summary>
    public static async Task<IMediaPickResult> PickAsync(int selectionLimit, params MediaFileType[] types)
    {
        var photo = await MediaPicker.Default.PickPhotoAsync();
        return photo is null ? null : new MediaPickResult(new[] { new MediaFile(photo) });
    }

    private sealed record MediaPickResult(IEnumerable<IMediaFile> Files) : IMediaPickResult;

    private sealed class MediaFile(FileResult file) : IMediaFile
    {
        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(file.FileName);

        public string Extension => Path.GetExtension(file.FileName).TrimStart('.');

        public Task<Stream> OpenReadAsync() => file.OpenReadAsync();
    }
}
