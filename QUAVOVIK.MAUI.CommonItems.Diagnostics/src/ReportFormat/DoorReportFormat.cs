using System.Collections.Generic;

// Building an equivalent of a StructBlock in a flexible way.
// Changing only this class, and without changing the PDF generator itself, should be easier to maintain.

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.ReportFormat
{
    public class ReportDocument
    {
        public DocumentTitle Header { get; set; } = new();
        public List<DocumentSection> Sections { get; set; } = new();
    }

    public class DocumentTitle
    {
        // The title of the document
        public string Title { get; set; }

        // A path that points to a (local) image
        public string ImagePath { get; set; }
    }

    public class DocumentSection
    {
        // Contains one or several columns
        public List<DocumentColumn> Columns { get; set; } = new();
    }

    public class DocumentColumn
    {
        // Contains one or several groups
        public List<DocumentGroup> Groups { get; set; } = new();
    }

    public class DocumentGroup
    {
        // Contains one or several items
        public List<ItemToDisplay> Items { get; set; } = new();

        // Can be left empty - in that case no group title will be displayed.
        public string Title { get; set; }
    }

    public class ItemToDisplay
    {
        // Label portion of the Label:Value item
        public string Label { get; set; }

        // Value portion of the Label:Value item
        public string Value { get; set; }

        // A text displayed after the value when non-null
        public string Suffix { get; set; }
    }
}
