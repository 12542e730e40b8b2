/*
 * Decides whether a generated binding must also write values from the target back to its source,
 * which is the case for OneWayToSource and TwoWay.
 */
#pragma warning disable
#nullable enable
namespace Microsoft.Maui.Controls.Generated
{
    /// <summary>
    /// Generated interceptors for compile-time binding optimization.
    /// These methods are automatically placed by the compiler at call sites
    /// where bindings can be optimized.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.BindingSourceGen, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", "1.0.0.0")]
    static class GeneratedBindingInterceptors
    {
        /// <summary>
        /// Resolves BindingMode.Default through the property's own DefaultBindingMode, so Default
        /// on a property whose default is TwoWay gets a setter, while one whose default is OneWay
        /// does not.
        /// </summary>
        private static bool ShouldUseSetter(global::Microsoft.Maui.Controls.BindingMode mode, global::Microsoft.Maui.Controls.BindableProperty bindableProperty)
        {
            return mode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || mode == global::Microsoft.Maui.Controls.BindingMode.TwoWay || (mode == global::Microsoft.Maui.Controls.BindingMode.Default && (bindableProperty.DefaultBindingMode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || bindableProperty.DefaultBindingMode == global::Microsoft.Maui.Controls.BindingMode.TwoWay));
        }
        
        /// <summary>
        /// With no property to consult, Default is treated as needing a setter, so a setter is kept
        /// whenever it might be used.
        /// </summary>
        private static bool ShouldUseSetter(global::Microsoft.Maui.Controls.BindingMode mode)
        {
            return mode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || mode == global::Microsoft.Maui.Controls.BindingMode.TwoWay || mode == global::Microsoft.Maui.Controls.BindingMode.Default;
        }
    }
}
