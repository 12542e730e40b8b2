// Stand-in for Telerik UI for .NET MAUI: maps the Telerik XAML namespace onto the CLR namespaces the XAML uses.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls.CollectionView")]
