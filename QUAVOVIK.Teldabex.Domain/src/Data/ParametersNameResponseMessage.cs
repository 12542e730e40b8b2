/*
 * Messenger message carrying a dictionary from command type to string, which receivers read
 * through ValueChangedMessage.Value.
 */
using System.Collections.Generic;
using QUAVOVIK.Teldabex.Domain.Commands;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.Data;

public class ParametersNameResponseMessage(Dictionary<CommandType, string> value)
    : ValueChangedMessage<Dictionary<CommandType, string>>(value);
