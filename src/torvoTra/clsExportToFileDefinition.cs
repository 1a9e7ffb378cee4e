namespace DaldaTra.Controls.torvoTra
{
    /// <summary>
    /// Settings for torvoTra.DataTableToFile. The caller sets them before the export; an empty
    /// qualifier or format string leaves the value as it is.
    /// </summary>
    public class clsExportToFileDefinition
    {
        public string                         FileName = string.Empty;
        public bool                           IncludeFieldNamesOnFirstRow = false;
        public string                         FieldDelimiter = string.Empty;
        public string                         LineDelimiter = string.Empty;
        public string                         AdditionalInformation = string.Empty;
        public string                         DateTimeQualifier = string.Empty;
        public string                         DateTimeFormatString = string.Empty;
        public string                         BooleanQualifier = string.Empty;
        public string                         TextQualifier = string.Empty;

        /// <summary>
        /// Written in place of a text qualifier found inside a text value, so the field can be
        /// read back.
        /// </summary>
        public string DoubleTextQualifier
        {
            get { return TextQualifier + TextQualifier; }
        }
    }
}
