/*
 * Addresses one GCID entry by index and sub-index. The read data type is optional, null by
 * default, and stays settable.
 */
using System;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public class CommandInfo
{
    public ushort Index { get; }

    public byte SubIndex { get; }

    public Type ReadDataType { get; set; }

    public CommandInfo(ushort index, byte subIndex, Type readDataType = null)
    {
        Index = index;
        SubIndex = subIndex;
        ReadDataType = readDataType;
    }
}
