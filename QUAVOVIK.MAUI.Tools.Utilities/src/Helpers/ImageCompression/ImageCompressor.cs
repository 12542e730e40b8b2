/*
 * Makes a smaller copy of a photo before it is attached to a report: the picture is scaled down,
 * keeping its proportions, to fit within the given size (never scaled up), then encoded with the
 * given quality (0-100) in the format the destination's extension names (JPEG unless .png/.webp).
 */
using SkiaSharp;

namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers.ImageCompression;

public static class ImageCompressor
{
    public static void CompressImage(string sourcePath, string destinationPath, int maxWidth, int maxHeight, int quality)
    {
        using var original = SKBitmap.Decode(sourcePath)
                             ?? throw new InvalidDataException($"Not a readable image: {sourcePath}");

        var scale = Math.Min(1d, Math.Min((double)maxWidth / original.Width, (double)maxHeight / original.Height));
        var width = Math.Max(1, (int)Math.Round(original.Width * scale));
        var height = Math.Max(1, (int)Math.Round(original.Height * scale));

        using var resized = scale < 1
            ? original.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear))
            : null;
        using var image = SKImage.FromBitmap(resized ?? original);

        var format = Path.GetExtension(destinationPath).ToLowerInvariant() switch
        {
            ".png" => SKEncodedImageFormat.Png,
            ".webp" => SKEncodedImageFormat.Webp,
            _ => SKEncodedImageFormat.Jpeg
        };
        using var data = image.Encode(format, quality);
        using var destination = File.Create(destinationPath);
        data.SaveTo(destination);
    }
}
