/*
 * Pairs a tree-node type with an integer index; both are set at construction.
 */
using System;

namespace Roboocyte2Plus
{
    class WellSeriesTreeTag
    {
        public int Index;
        public EnTreeNodeType TreeNodeType;

        public WellSeriesTreeTag(EnTreeNodeType nodeType, int index)
        {
            TreeNodeType = nodeType;
            Index = index;
        }
    }
}
