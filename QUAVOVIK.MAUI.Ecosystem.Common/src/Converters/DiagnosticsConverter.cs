/*
 * Prepares a diagnostics report for sending, either as a transport object copied field for field
 * or as a multipart form built from the same report. The form always carries the identifying
 * fields and the event log. It adds the customer and support parts only when both halves of each
 * pair are present, and it appends each non-null picture as its own JPEG file part.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics;
using System.Net.Http;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    internal static class DiagnosticsConverter
    {
        public static DiagnosticsReportDTO? Convert(DiagnosticsReport? diagnosticsReport)
        {
            if (diagnosticsReport == null)
            {
                return null;
            }

            return new DiagnosticsReportDTO
            {
                CanNumber = diagnosticsReport.CanNumber,
                SubmitterName = diagnosticsReport.SubmitterName,
                SubmitterCompanyName = diagnosticsReport.SubmitterCompanyName,
                InstallerEMail = diagnosticsReport.InstallerEMail, 
                CustomerEMail = diagnosticsReport.CustomerEMail,
                SupportTeamEMail = diagnosticsReport.SupportTeamEMail,
                CustomerReportJson = diagnosticsReport.CustomerReportJson,
                SupportReportJson = diagnosticsReport.SupportReportJson,
                EventLogData = diagnosticsReport.EventLogData,
                PictureAttachments = diagnosticsReport.PictureAttachments
            };
        }

        /// <summary>
        /// Each part is keyed by the literal name passed with it, not by the property name, so
        /// renaming a property does not change the form.
        /// </summary>
        public static MultipartFormDataContent GetFormData(DiagnosticsReport diagnosticsReport)
        {
            var multipartFormContent = new MultipartFormDataContent
            {
                {new StringContent(diagnosticsReport.CanNumber)   , "CanNumber"},
                {new StringContent(diagnosticsReport.SubmitterName)   , "SubmiterName"   },
                {new StringContent(diagnosticsReport.SubmitterCompanyName) , "SubmiterCompanyName"   },
                {new StringContent(diagnosticsReport.InstallerEMail) , "InstallerEMail"},
                {new StringContent(diagnosticsReport.EventLogData) , "EventLogData"}
            };

	        // The email and its report are added together or not at all; with a customer email but
	        // an empty report, neither part is sent.
	        if (!string.IsNullOrEmpty(diagnosticsReport.CustomerEMail) && !string.IsNullOrEmpty(diagnosticsReport.CustomerReportJson))
	        {
		        multipartFormContent.Add(new StringContent(diagnosticsReport.CustomerEMail), "CustomerEMail");
		        multipartFormContent.Add(new StringContent(diagnosticsReport.CustomerReportJson), "CustomerReportJson");
	        }

	        // Same pairing rule as the customer block: a support email without a support report,
	        // or the reverse, adds nothing.
	        if (!string.IsNullOrEmpty(diagnosticsReport.SupportTeamEMail) && !string.IsNullOrEmpty(diagnosticsReport.SupportReportJson))
	        {
		        multipartFormContent.Add(new StringContent(diagnosticsReport.SupportTeamEMail), "SupportTeamEMail");
		        multipartFormContent.Add(new StringContent(diagnosticsReport.SupportReportJson), "SupportReportJson");
	        }

            // Every picture part shares the name PictureAttachments and is labelled image/jpeg
            // whatever its bytes are. The counter rises only for pictures actually added, so the
            // list [a, null, b] yields image0.jpg and image1.jpg with no gap.
            if (diagnosticsReport.PictureAttachments != null && diagnosticsReport.PictureAttachments.Count > 0)
            {
                var imageCounter = 0;
                foreach (var pictureAttachment in diagnosticsReport.PictureAttachments)
                {
                    if (pictureAttachment != null)
                    {
                        var binaryByteArray = new ByteArrayContent(pictureAttachment);
                        binaryByteArray.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
                        multipartFormContent.Add(binaryByteArray, "PictureAttachments", $"image{imageCounter}.jpg");
                        imageCounter++;
                    }
                }
            }

            // The caller receives the content undisposed; disposing it also disposes the parts
            // added to it.
            return multipartFormContent;
        }
    }
}
