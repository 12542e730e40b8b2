/*
 * A configuration list item that also carries a runtime Type, which callers set and read through
 * ItemType.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Dump;
using MvvmHelpers;
using System;
using System.Reflection.Metadata;

namespace QUAVOVIK.MAUI.Common.SensorSettings.Models;
public class ConfigurationListItemExtended : ConfigurationListItem
{
    public Type ItemType { get; set; }
}
