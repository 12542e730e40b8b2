/*
 * Reads the raw bytes behind a MAUI Image by dispatching on its source kind: a local file, a URI
 * fetched over HTTP, or a stream. Each path copies the data into a memory buffer through
 * ConvertStreamToByteArrayAsync. Other source kinds, a null source and unsuccessful HTTP responses
 * give null.
 */
using Microsoft.Maui.Controls;

namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers;

public static class ImageConverter
{
	public static async Task<byte[]?> GetBytesFromImage(Image image) =>
		image.Source switch
		{
			FileImageSource fileSource => await GetBytesFromFileAsync(fileSource.File),
			UriImageSource uriSource => await GetBytesFromUriAsync(uriSource.Uri),
			StreamImageSource streamSource => await GetBytesFromStreamAsync(await streamSource.Stream(CancellationToken.None)),
			_ => null
		};

	private static async Task<byte[]> GetBytesFromFileAsync(string filePath)
	{
		await using var stream = File.OpenRead(filePath);
		return await ConvertStreamToByteArrayAsync(stream);
	}

	private static async Task<byte[]?> GetBytesFromUriAsync(Uri uri)
	{
		// Each download creates and disposes its own client.
		using var httpClient = new HttpClient();
		var response = await httpClient.GetAsync(uri);

		if (!response.IsSuccessStatusCode)
		{
			return null;
		}

		await using var stream = await response.Content.ReadAsStreamAsync();

		return await ConvertStreamToByteArrayAsync(stream);
	}

	private static async Task<byte[]> GetBytesFromStreamAsync(Stream stream)
	{
		// Takes ownership of the source's stream so that it is disposed once copied.
		await using var ownedStream = stream;
		return await ConvertStreamToByteArrayAsync(ownedStream);
	}

	private static async Task<byte[]> ConvertStreamToByteArrayAsync(Stream stream)
	{
		using var memoryStream = new MemoryStream();
		await stream.CopyToAsync(memoryStream);
		return memoryStream.ToArray();
	}
}
