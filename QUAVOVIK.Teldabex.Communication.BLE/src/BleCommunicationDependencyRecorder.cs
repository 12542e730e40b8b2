using QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
using QUAVOVIK.Teldabex.Communication.BLE.Logic;
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.Teldabex.Communication.BLE;

/// <summary>
///     Classe d'enregistrement des dépendances pour le communicateur Bluetooth Teldabex
/// </summary>
public static class BleCommunicationDependencyRecorder
{
    #region METHODS - PUBLIC

    /// <summary>
    ///     Méthode d'enregistrement des classes du BLE Teldabex
    /// </summary>
    /// <param name="mauiAppBuilder">Instance du builder</param>
    public static void Register(MauiAppBuilder mauiAppBuilder)
    {
        mauiAppBuilder.Services.AddSingleton<IBluetoothInitializer, BluetoothInitializer>();
        mauiAppBuilder.Services.AddSingleton<IBluetoothConnectionBehaviour, BluetoothConnectionBehaviour>();
        mauiAppBuilder.Services.AddSingleton<IBluetoothReconnector, BluetoothReconnector>();
        mauiAppBuilder.Services.AddSingleton<IDisconnectionNotifier, DisconnectionNotifier>();
    }

    #endregion
}
