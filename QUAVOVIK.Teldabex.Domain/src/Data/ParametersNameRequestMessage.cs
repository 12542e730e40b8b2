/*
 * Messenger message carrying a list of command types; it builds on the MVVM Toolkit's
 * ValueChangedMessage, so receivers read the list from Value.
 */
using System.Collections.Generic;
using QUAVOVIK.Teldabex.Domain.Commands;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.Data;

public class ParametersNameRequestMessage(List<CommandType> value)
    : ValueChangedMessage<List<CommandType>>(value);
