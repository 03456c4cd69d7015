using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;

namespace Roboocyte2Plus
{
    class ListItemMapItem
    {
        /// <summary>
        /// reference to list item
        /// </summary>
        public TreeListViewNode Node { get; set; }
        /// <summary>
        /// ROI id corresponding to the list item -> find data file to be analyzed again
        /// </summary>
        public int RoiID { get; set; }

        public ListItemMapItem(int roiID, TreeListViewNode node)
        {
            Node = node;
            RoiID = roiID;
        }

    }


    class ListItemMap
    {
        /// <summary>
        /// GUI elements (TreeListViewNode) are created arbitrarily with different recording ids as part of the key. 
        /// we need an efficient means to decide given a recording ID which KM or Pressure list must be updated (and this must be for curr gui item)
        /// key is rec id, value is a list of list items with the given rec id
        /// 
        /// used to quickly update the curr gui control after modification of LinearRegions by the user
        /// </summary>
        public Dictionary<int, List<ListItemMapItem>> map = new Dictionary<int, List<ListItemMapItem>>();

        /// <summary>
        /// The same node may be added more than once; every add is kept.
        /// </summary>
        internal void Add(int recID, ListItemMapItem listItem)
        {
            if (map.ContainsKey(recID))
            {
                // recID exists, so there is already a row with this recID
                map[recID].Add(listItem);
            }
            else
            { // create new list with number of elements
                List<ListItemMapItem> rowItems = new List<ListItemMapItem>();
                rowItems.Add(listItem);
                map.Add(recID, rowItems);
            }
        }

        /// <summary>
        /// Returns a new list, empty when the recording id is unknown.
        /// </summary>
        internal List<TreeListViewNode> GetTreeListNodes(int recID)
        {
            List<TreeListViewNode> result = new List<TreeListViewNode>();
            if (map.ContainsKey(recID))
            {
                // recID exists, so there is already a row with this recID
                foreach (ListItemMapItem item in map[recID])
                {
                    result.Add(item.Node);
                }
            }
            return result;
        }

    }

    class AllListItemMaps
    {
        Dictionary<string, ListItemMap> itemMaps;

        internal AllListItemMaps()
        {
            itemMaps = new Dictionary<string, ListItemMap>();

        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name, including calling this twice with the same
        /// names.
        /// </summary>
        internal void Initialize(List<string> tlvNames)
        {

            foreach (string name in tlvNames)
            {
                itemMaps.Add(name, new ListItemMap());

            }


        }

        internal void Add(string treeListName, int recID, int roiID, TreeListViewNode node)
        {
            ListItemMapItem currItem = new ListItemMapItem(roiID, node);

            // The list name must have been passed to Initialize, otherwise this throws
            // KeyNotFoundException.
            itemMaps[treeListName].Add(recID, currItem);
        }

        /// <summary>
        /// clear map of given list
        /// </summary>
        /// <param name="tlvName"></param>
        internal void Clear(string tlvName)
        {
            // An unknown name does nothing. The map object itself stays registered.
            foreach (string name in itemMaps.Keys)
            {
                if (name == tlvName)
                    itemMaps[name].map.Clear();
            }
        }

        // clear all maps
        internal void ClearAll()
        {
            foreach (string name in itemMaps.Keys)
            {
                itemMaps[name].map.Clear();

            }
        }

        /// <summary>
        /// returns a list of nodes that are in the tree list view named treelistname and are parents af recording with recording ID recID
        /// the resulting list can contain 0,1 or n nodes.
        /// 
        /// 
        /// </summary>
        /// <param name="treeListName"></param>
        /// <param name="recID"></param>
        /// <returns></returns>
        internal List<TreeListViewNode> GetNodesFromRecID(string treeListName, int recID)
        {
            return itemMaps[treeListName].GetTreeListNodes(recID);
        }

        internal List<ListItemMapItem> GetListItemsFromRecID(string treeListName, int recID)
        {
            // Unlike GetNodesFromRecID, this throws for an unknown recording id. It returns the
            // internal list itself, so changes to it change the map.
            return itemMaps[treeListName].map[recID];
        }

    }

}
