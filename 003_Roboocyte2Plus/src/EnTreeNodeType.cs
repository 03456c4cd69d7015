namespace Roboocyte2Plus
{
    /// <summary>
    /// Kind of node selected in the plate tree; unknown while nothing is selected.
    /// </summary>
    enum EnTreeNodeType
    {
        unknown,
        root,
        row,
        well
    }
}
