namespace cyviRel
{
    /// <summary>
    /// The kind of a page in the main window's work tab control, kept in the page's Tag.
    /// </summary>
    public enum TabPageTypes
    {
        Graph,
        CompareGraph,
        CrossCorrelation,
        PipeTest
    }
}
