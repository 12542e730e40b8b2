/*
 * Carries the inputs for one diagnostic report: sensor, operator and location text, a message,
 * recipient fields, attached images and an optional sensor id.
 */
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain
{
    public class DiagnosticDataParameters
    {
        public string SensorName { get; set; }
        public string OperatorBrandModel { get; set; }
        public string Localization { get; set; }
        public string Message { get; set; }
        public string SendTo { get; set; }
        /// <summary>
        /// These are MAUI Image controls, not file paths or raw bytes.
        /// </summary>
        public List<Image> Images { get; set; }
        public string SendToSpecificEmail { get; set; }

        /// <summary>
        /// This parameter is used only if sendTo contains "AllSensors".
        /// </summary>
        public int? SensorId { get; set; }
    }
}
