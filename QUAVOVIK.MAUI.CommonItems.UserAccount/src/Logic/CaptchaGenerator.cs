using SkiaSharp;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

/// <summary>
/// Makes the captcha of the account creation: a random upper-case text and its picture (PNG), the characters
/// turned and shifted one by one over noise lines, for the user to type back.
/// </summary>
internal static class CaptchaGenerator
{
    // Upper case, as the typed answer is compared upper-cased; without the look-alikes 0/O, 1/I.
    private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    private const int Width = 300;
    private const int Height = 100;

    public static string GenerateRandomText(int length)
    {
        var text = new char[length];
        for (var i = 0; i < length; i++)
        {
            text[i] = Characters[Random.Shared.Next(Characters.Length)];
        }

        return new string(text);
    }

    public static byte[] GenerateCaptcha(string text)
    {
        using var bitmap = new SKBitmap(Width, Height);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(new SKColor(240, 240, 240));

        using var linePaint = new SKPaint { IsAntialias = true, StrokeWidth = 2 };
        for (var i = 0; i < 8; i++)
        {
            linePaint.Color = RandomColor(120, 200);
            canvas.DrawLine(Random.Shared.Next(Width), Random.Shared.Next(Height), Random.Shared.Next(Width), Random.Shared.Next(Height), linePaint);
        }

        using var font = new SKFont(SKTypeface.FromFamilyName(null, SKFontStyle.Bold), 48);
        using var textPaint = new SKPaint { IsAntialias = true };
        var step = (Width - 20f) / Math.Max(text.Length, 1);
        for (var i = 0; i < text.Length; i++)
        {
            textPaint.Color = RandomColor(20, 110);
            canvas.Save();
            canvas.Translate(10 + i * step + step / 2, Height / 2f + 16 + Random.Shared.Next(-10, 11));
            canvas.RotateDegrees(Random.Shared.Next(-25, 26));
            canvas.DrawText(text[i].ToString(), 0, 0, SKTextAlign.Center, font, textPaint);
            canvas.Restore();
        }

        using var image = SKImage.FromBitmap(bitmap);
        using var data = image.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }

    private static SKColor RandomColor(int min, int max)
    {
        return new SKColor((byte)Random.Shared.Next(min, max), (byte)Random.Shared.Next(min, max), (byte)Random.Shared.Next(min, max));
    }
}
