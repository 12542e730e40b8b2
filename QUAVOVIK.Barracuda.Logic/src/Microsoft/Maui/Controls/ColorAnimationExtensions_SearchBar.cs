#pragma warning disable
#nullable enable

namespace Microsoft.Maui.Controls;

using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using CommunityToolkit.Maui.Core.Extensions;

[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
static class ColorAnimationExtensions_SearchBar
{
    /// <summary>
    /// Animates the <see cref="ITextStyle.TextColor"/> of an <see cref="Element"/> from its current value to a specified target value.
    /// </summary>
    /// <param name="element"><see cref="Element"/></param>
    /// <param name="color">Target <see cref="Microsoft.Maui.Graphics.Color"/> of the animation.</param>
    /// <param name="rate">The rate, in milliseconds, at which the animation progresses. By default, this value is 16 (60 FPS).</param>
    /// <param name="length">The length, in milliseconds, of the animation. By default, this value is 250.</param>
    /// <param name="easing">The <see cref="Easing" /> that should be applied to the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> to observe while waiting for the task to complete.</param>
    /// <returns>A <see cref="Task"/> containing a <see cref="Boolean" /> that represents whether the animation completed fully (in other words, if <see langword="true"/>, the animation completed, and if <see langword="false"/>, the animation was interrupted).</returns>
    public static Task<bool> TextColorTo(this SearchBar element, Microsoft.Maui.Graphics.Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        _ = element ?? throw new ArgumentNullException(nameof(element));
        _ = color ?? throw new ArgumentNullException(nameof(color));
        if (element is not ITextStyle)
        {
            throw new ArgumentException("Element must implement ITextStyle", nameof(element));
        }

        
        var currentTextColor = element.TextColor ??= Microsoft.Maui.Graphics.Colors.Transparent;
        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
		    var animation = new Animation();

		    animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateRedAnimation(element, color.Red)); 
		    animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateGreenAnimation(element, color.Green)); 
		    animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateBlueAnimation(element, color.Blue)); 
		    animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateAlphaAnimation(element, color.Alpha)); 
		    

            animation.Commit(
                (IAnimatable)element,
                nameof(TextColorTo),
                rate,
                length,
                easing,
                (d, b) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException)
        {
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
	}

	[ExcludeFromCodeCoverage]
	[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
	internal static Animation CreateRedAnimation(SearchBar element, float targetRed)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
	}
	[ExcludeFromCodeCoverage]
	[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
	internal static Animation CreateGreenAnimation(SearchBar element, float targetGreen)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
	}
	[ExcludeFromCodeCoverage]
	[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
	internal static Animation CreateBlueAnimation(SearchBar element, float targetBlue)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
	}
	[ExcludeFromCodeCoverage]
	[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
	internal static Animation CreateAlphaAnimation(SearchBar element, float targetAlpha)
	{
		return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
	}
}
