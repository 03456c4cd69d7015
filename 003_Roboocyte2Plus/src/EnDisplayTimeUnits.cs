namespace Roboocyte2Plus
{
    /// <summary>
    /// Time units offered for display (combo box "Time Unit").
    /// </summary>
    public enum EnDisplayTimeUnits
    {
        ms,
        s,
        min
    }
}
