/*
 * Keeps one process-wide record of whether service mode is on, and sends a
 * ServiceModeActivationMessage through the default WeakReferenceMessenger only when that record
 * changes. Start runs a background loop that reads the service mode from the device every ten
 * seconds. UpdateState pushes a state the caller already knows through the same change check. Both
 * paths share _currentServiceModeStatus.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.ServiceMode;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;
using System;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.Logic.ServiceMode
{
    public static class ServiceModeWatcher
    {
        /// <summary>
        /// Stops a second Start from creating a second polling loop while one is running. Stop
        /// clears it.
        /// </summary>
        static bool _monitoringStarted;
        private static CancellationTokenSource? _cancellationTokenSource;
        private static readonly ILogger Logger = LoggerFactory.GetLogger(nameof(ServiceModeWatcher));
        /// <summary>
        /// Starts as Disabled, so a first Disabled reading sends nothing and only a first Enabled
        /// reading sends a message.
        /// </summary>
        private static Activation _currentServiceModeStatus = Activation.Disabled;

        public static void Start()
        {
            if (_monitoringStarted) return;
            _monitoringStarted = true;

            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            var commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();

            // Each loop checks the token from the Start call that created it. After Stop and a new
            // Start, the old loop still exits, but only once its current 10000 ms delay ends.
            _ = Task.Factory.StartNew(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    var serviceModeCommandReport = await commandFetcher.GetServiceMode();
                    // A failed read leaves the recorded state as it is, and the loop waits and
                    // tries again.
                    if (serviceModeCommandReport.Status is MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                    {
                        var currentState = serviceModeCommandReport.Result!.Value;
                        if (currentState == Activation.Disabled)
                            DisabledServiceModeAction();
                        else if (currentState == Activation.Enabled)
                            EnabledServiceModeAction();
                    }

                    await Task.Delay(10000);
                }

            });

            Logger.Info($"Monitoring started");
        }
        
        /// <summary>
        /// Values other than Enabled or Disabled are ignored.
        /// </summary>
        public static void UpdateState(Activation newState)
        {
            if (newState == Activation.Disabled)
                DisabledServiceModeAction();
            else if (newState == Activation.Enabled)
                EnabledServiceModeAction();
        }

        static void EnabledServiceModeAction()
        {
            // Returning here keeps repeated Enabled readings silent, so subscribers get one
            // message per change.
            if (_currentServiceModeStatus == Activation.Enabled)
                return;

            _currentServiceModeStatus = Activation.Enabled;
            Logger.Info("State changed to enable");

            WeakReferenceMessenger.Default.Send(new ServiceModeActivationMessage(Activation.Enabled));
        }

        static void DisabledServiceModeAction()
        {
            if (_currentServiceModeStatus == Activation.Disabled)
                return;

            _currentServiceModeStatus = Activation.Disabled;
            Logger.Info("State changed to disable");

            WeakReferenceMessenger.Default.Send(new ServiceModeActivationMessage(Activation.Disabled));
        }

        public static void Stop()
        {
            if (_cancellationTokenSource is not null)
            {
                _cancellationTokenSource.Cancel();
            }

            // The recorded state stays as it is, so after a later Start a message goes out only
            // when the state differs from the last one.
            _monitoringStarted = false;
            Logger.Info("Monitoring stopped");
        }
    }
}
