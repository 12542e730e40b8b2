/*
 * Polls the service-mode activation command every ten seconds on a background task and keeps the
 * last known state. A change from that state is logged and broadcast as a
 * ServiceModeActivationMessage through WeakReferenceMessenger. UpdateState goes through the same
 * transition methods, so a change is broadcast once whether polling or a caller reports it.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.ServiceMode;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;

namespace QUAVOVIK.Teldabex.Logic.ServiceMode
{
    public static class ServiceModeWatcher
    {
        /// <summary>
        /// Starts as Disable, so a first poll reading Disable sends nothing, while reading Enable
        /// sends Enable.
        /// </summary>
        private static BiStateActivation _currentServiceModeStatus = BiStateActivation.Disable;
        private static readonly ILogger Logger = LoggerFactory.GetLogger(nameof(ServiceModeWatcher));
        private static bool _monitoringStarted = false;
        private static CancellationTokenSource _cancellationTokenSource = null!;

        public static void Start()
        {
            // The flag makes repeated Start calls no-ops until Stop clears it.
            if (_monitoringStarted) return;
            _monitoringStarted = true;

            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            // Resolved once, so the whole loop uses the same fetcher instance.
            var commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();
            Task.Run(async () =>
            {
                // Cancellation is checked only here; the delay below is not given the token, so
                // after Stop the loop can wait out up to ten seconds before it ends.
                while (!cancellationToken.IsCancellationRequested)
                {
                    var response = await commandFetcher.Get<BiStateActivation>(CommandType.ServiceModeActivation);
                    // Failed reads leave the cached state unchanged; the next poll tries again
                    // after the delay.
                    if (response.Status is MessageReportStatus.Success)
                    {
                        // Only Disable and Enable are handled; any other value is ignored.
                        switch (response.Result.Value)
                        {
                            case BiStateActivation.Disable:
                            {
                                DisabledServiceModeAction();
                                break;
                            }
                            case BiStateActivation.Enable:
                            {
                                EnabledServiceModeAction();
                                break;
                            }
                        }
                    }

                    await Task.Delay(10000);
                }
            });

            Logger.Info($"Monitoring started", null);
        }

        public static void UpdateState(BiStateActivation newState)
        {
            switch (newState)
            {
                case BiStateActivation.Disable:
                {
                    DisabledServiceModeAction();
                    break;
                }
                case BiStateActivation.Enable:
                {
                    EnabledServiceModeAction();
                    break;
                }
            }
        }

        public static void Stop()
        {
            _cancellationTokenSource?.Cancel();
            // Clearing the flag lets a later Start create a new token source and a new polling
            // loop.
            _monitoringStarted = false;

            Logger.Info($"Monitoring stopped", null);
        }

        private static void EnabledServiceModeAction()
        {
            // Returning early when already enabled means the message is sent only on an actual
            // transition.
            if (_currentServiceModeStatus is BiStateActivation.Enable) return;

            _currentServiceModeStatus = BiStateActivation.Enable;
            Logger.Info($"State changed to enable", null);
            WeakReferenceMessenger.Default.Send(new ServiceModeActivationMessage(BiStateActivation.Enable));
        }

        private static void DisabledServiceModeAction()
        {
            // Same guard as the enable path, so repeated Disable readings send no further
            // messages.
            if (_currentServiceModeStatus is BiStateActivation.Disable) return;

            _currentServiceModeStatus = BiStateActivation.Disable;
            Logger.Info($"State changed to disable", null);
            WeakReferenceMessenger.Default.Send(new ServiceModeActivationMessage(BiStateActivation.Disable));
        }
    }
}
