/*
 * One sensor event log entry: error id and name, date, an Occurred number, and translated name,
 * details and recommendation.
 */
using System;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models
{
    public class SensorEventLogModel
    {
        public int ErrorId { get; set; }
        public string ErrorName { get; set; }
        public DateTime Date { get; set; }
        public int Occurred { get; set; }
        /// <summary>
        /// When this is null, the log list shows "ErrorId : ErrorName" instead.
        /// </summary>
        public string TranslatedErrorName { get; set; }
        public string TranslatedErrorDetails { get; set; }
        public string TranslatedErrorRecommendation { get; set; }
    }
}
