namespace cyviRel
{
    /// <summary>
    /// Export file formats of the current graph. The first four values are the positions of the
    /// items in FormExportDataPeriodSelect's format list.
    /// </summary>
    public enum ExportGraphDataType
    {
        ASCIILMARS,
        CSV,
        WESNET,
        GCRDATAFILE,
        PIT
    }

    /// <summary>
    /// The part of a graph to export.
    /// </summary>
    public enum ExportPeriodtypes
    {
        allData,
        visibleData,
        userDefinedData
    }

    public struct exportDataPeriod
    {
        public ExportPeriodtypes exportType;
    }
}
