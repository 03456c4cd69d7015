namespace Roboocyte2Plus
{
    /// <summary>
    /// States of the five lists kept in allListsExpandedState and allListsSelectedState; new lists start COLLAPSED (0).
    /// </summary>
    static class TreeListViewState
    {
        public const int COLLAPSED = 0;
        public const int EXPANDED = 1;
    }
}
