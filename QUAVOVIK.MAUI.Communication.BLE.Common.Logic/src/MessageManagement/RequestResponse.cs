/*
 * Runs a single request-response exchange. The constructor subscribes to a MessageReceiver, and
 * Send writes the bytes through the resolved IBluetoothCommunicator, then waits for a completed
 * reply or the timeout. The handler is removed when Send ends, so an instance serves one request.
 * Incoming notifications are skipped until one contains the expected hex text, then buffered until
 * their total length equals the size announced in that first chunk's header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using MetroLog;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public class RequestResponse
{
    private readonly TaskCompletionSource<byte[]> _taskCompletion;
    private readonly IBluetoothCommunicator _bluetoothCommunicator;
    private readonly MessageReceiver _receiver;

    private readonly ILogger _logger = LoggerFactory.GetLogger("RR");

    private readonly string _commandName;
    private readonly int _timeoutInMs;

    private string _expectedCommand;

    private readonly List<byte> _responseBuffer;
    private int? _expectedResponseSize;

    public RequestResponse(MessageReceiver receiver, string commandName, int timeoutInMs = 5000)
    {
        _bluetoothCommunicator = DependencyResolver.Resolve<IBluetoothCommunicator>();
        _commandName = commandName;
        _timeoutInMs = timeoutInMs;
        _receiver = receiver;
        _receiver.OnMessageReceived += OnMessageReceived;
        _responseBuffer = new List<byte>();
        _taskCompletion = new TaskCompletionSource<byte[]>();
    }

    public async Task<byte[]> Send(byte[] data, string expectedCommand = null)
    {
        _logger.Debug($"[{_commandName}] - Request -> [{BitConverter.ToString(data)}]");
        _expectedCommand = expectedCommand;

        byte[] response = null;

        try
        {
            await _bluetoothCommunicator.SendData(data);
            // Both a timeout and an exception set by the handler (header too short, size exceeded)
            // land in the catches below. There they are logged and rethrown as a plain Exception
            // carrying the command name.
            response = await _taskCompletion.Task.WaitAsync(TimeSpan.FromMilliseconds(_timeoutInMs));
        }
        catch (TimeoutException)
        {
            HandleAndRethrowError($"[{_commandName}] - TimeOut when waiting response");
        }
        catch (Exception e)
        {
            HandleAndRethrowError($"[{_commandName}] - Unknown error when waiting response : {e.Message}");
        }
        finally
        {
            _receiver.OnMessageReceived -= OnMessageReceived;
        }

        return response;
    }

    private void OnMessageReceived(object source, MessageReceivedEventArgs e)
    {
        if (e?.Data is null)
        {
            return;
        }

        string response = BitConverter.ToString(e.Data);
        _logger.Debug($"[{_commandName}] - RAW Response <- [{response}]");

        // The expected-text filter applies only while the buffer is empty; once a first chunk is
        // accepted, every later notification counts as a continuation.
        if (_responseBuffer.Count == 0 && !string.IsNullOrWhiteSpace(_expectedCommand) && !response.Contains(_expectedCommand)) // Check specific command
        {
            return; // Continue to wait for our command response
        }

        if (!IsResponseComplete(e.Data))
        {
            _logger.Debug($"[{_commandName}] - Partial Response <- [{response}]");
            return; // Continue accumulating data
        }

        byte[] completeResponse = _responseBuffer.ToArray();
        _logger.Debug($"[{_commandName}] - Final Response <- [{BitConverter.ToString(completeResponse)}]");
        _taskCompletion.TrySetResult(completeResponse);
    }

    private bool IsResponseComplete(byte[] message)
    {
        if (!_expectedResponseSize.HasValue)
        {
            // The size is read from the first accepted chunk only, so that chunk needs at least 7
            // bytes; a shorter one fails the pending Send.
            if (message.Length < 7)
            {
                _taskCompletion.TrySetException(new InvalidOperationException("Response header is too short"));
                return false;
            }

            // Extract expected response size from the message (bytes 5-6)
            byte firstByte = message[5];
            byte secondByte = message[6];
            // BitConverter uses host byte order, so on little-endian devices byte 5 is the low
            // byte. Example: bytes 5-6 of 14 00 give 20, which counts every buffered byte
            // including the header. Chunks of 12 then 8 bytes complete the reply; 12 then 10
            // exceed it and fail Send.
            _expectedResponseSize = BitConverter.ToInt16(new byte[] { firstByte, secondByte });
        }

        // Accumulate the data
        _responseBuffer.AddRange(message);

        if (_responseBuffer.Count > _expectedResponseSize.Value)
        {
            _taskCompletion.TrySetException(new InvalidOperationException("Response exceeds announced size"));
            return false;
        }

        // Check if we have received all expected data
        return _responseBuffer.Count == _expectedResponseSize.Value;
    }

    private void HandleAndRethrowError(string message)
    {
        _logger.Error(message);
        throw new Exception(message);
    }
}
