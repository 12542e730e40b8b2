using QUAVOVIK.MAUI.Tools;
using QUAVOVIK.MAUI.GUI.Common;
using Telerik.Maui.Controls.Compatibility;
using QUAVOVIK.Barracuda.Logic;

#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor.

namespace QUAVOVIK.Barracuda.App
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
    }
}
