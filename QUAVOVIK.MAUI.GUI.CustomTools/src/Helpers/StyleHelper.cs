/*
 * Merges two styles into a new Style targeting T. It starts from the default style's setters and
 * lets each component setter replace the default setter for the same property.
 */
using Microsoft.Maui.Media;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Helpers
{
    public static class StyleHelper
    {
        public static Style MergeSetters<T>(Style defaultStyle, Style componentStyle)
        {
            var mergedStyle = new Style(typeof(T));

            foreach (var setter in defaultStyle.Setters)
            {
                
                    mergedStyle.Setters.Add(setter);
            }


            // Example: the default sets TextColor and FontSize and the component sets FontSize, so
            // the result holds TextColor and then the component's FontSize.
            foreach (var customSetter in componentStyle.Setters)
            {
                var defaultSetter = mergedStyle.Setters.FirstOrDefault(s => s.Property == customSetter.Property);
                if (defaultSetter != null)
                {
                    mergedStyle.Setters.Remove(defaultSetter);
                }
                mergedStyle.Setters.Add(customSetter);
            }
            return mergedStyle;
        }
    }
}
