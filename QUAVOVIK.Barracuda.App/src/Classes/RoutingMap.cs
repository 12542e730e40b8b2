/*
 * Keeps a table from each routing key to its route string, filled by Build, and looks routes up in
 * both directions: from key to route string, and from route string back to the key's enum name.
 * Both lookups return null when nothing matches, including before Build has run.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Extensions;
using QUAVOVIK.Barracuda.App.Interfaces;
using QUAVOVIK.Barracuda.Logic.ContractPersistence;
using QUAVOVIK.MAUI.Tools.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVIK.Barracuda.App.Classes
{
    public class RoutingMap : IRoutingMap
    {
        private IContractPersistence _contractPersistence;
        private ILoadingBarUtility _loadingBarUtility;
        public RoutingMap(IContractPersistence contractPersistence, ILoadingBarUtility loadingBarUtility)
        {
        }

        /// <summary>
        /// Starts empty, and only Build adds entries, so no Search call finds anything until Build
        /// has run.
        /// </summary>
        public Dictionary<RoutingKeys, string> KeyValuePairs { get; set; } = new Dictionary<RoutingKeys, string>();

        /// <summary>
        /// Run this only once per instance: Dictionary.Add throws an ArgumentException for a key
        /// already present, so a second call fails at the first entry.
        /// </summary>
        public void Build()
        {

            //Initialize routing
            KeyValuePairs.Add(RoutingKeys.InitializationPage, RoutingKeys.InitializationPage.EnumToString());

            //Connection
            KeyValuePairs.Add(RoutingKeys.DeviceConnectionPage, RoutingKeys.DeviceConnectionPage.EnumToString());
            KeyValuePairs.Add(RoutingKeys.SelectedTyrePage, RoutingKeys.SelectedTyrePage.EnumToString());
            KeyValuePairs.Add(RoutingKeys.CreateMeasurementPage, RoutingKeys.CreateMeasurementPage.EnumToString());

            KeyValuePairs.Add(RoutingKeys.DashboardPage, RoutingKeys.DashboardPage.EnumToString());
            
            KeyValuePairs.Add(RoutingKeys.SessionsPage, RoutingKeys.SessionsPage.EnumToString());
            KeyValuePairs.Add(RoutingKeys.SessionDetailPage, RoutingKeys.SessionDetailPage.EnumToString());
            
            KeyValuePairs.Add(RoutingKeys.ScreeningPage, RoutingKeys.ScreeningPage.EnumToString());
            KeyValuePairs.Add(RoutingKeys.WorkInProgressPage,RoutingKeys.WorkInProgressPage.EnumToString());
            KeyValuePairs.Add(RoutingKeys.UpdateApp,RoutingKeys.UpdateApp.EnumToString());
        }

        public List<RoutingKeys> GetUserAccessRoutingKeys(bool adminLoggedIn)
        {
            List<RoutingKeys> userRoutingKeys = new List<RoutingKeys>();

            return userRoutingKeys;
        }

        public string Search(RoutingKeys routingKeys)
        {
            // When the key is absent, FirstOrDefault yields a default pair whose Value is null, so
            // the caller gets null instead of an exception.
            return KeyValuePairs.FirstOrDefault(a => a.Key.Equals(routingKeys)).Value;
        }


        //Method Overloading   
        public string Search(string routingKey)
        {
            // Reverse lookup by scanning the values. The first key whose route string equals the
            // argument wins, and its enum name is returned rather than the route string.
            foreach (RoutingKeys key in KeyValuePairs.Keys)
            {
                if (KeyValuePairs[key].Equals(routingKey))
                {
                    return key.ToString();
                }
            }
            return null;
        }
    }
}
