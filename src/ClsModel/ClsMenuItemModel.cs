/*
 * Holds one menu item row as plain properties. MenuItemService reads and writes it by reflection,
 * matching each property to the menuitem column of the same name. Renaming, adding or removing a
 * property therefore changes the SQL it builds.
 */
using System;

namespace ClsModel
{
    public class ClsMenuItemModel
    {
        public int MenuItemID { get; set; }
        public int ProductID { get; set; }
        public int ProductLevelID { get; set; }
        public int MenuGroupID { get; set; }
        public int MenuDeptID { get; set; }
        public string MenuName_0 { get; set; }
        public string MenuDesc_0 { get; set; }
        public string MenuLongDesc_0 { get; set; }
        public string MenuImageLink { get; set; }
        public string MenuName_1 { get; set; }
        public string MenuDesc_1 { get; set; }
        public string MenuLongDesc_1 { get; set; }
        public string MenuName_2 { get; set; }
        public string MenuDesc_2 { get; set; }
        public string MenuLongDesc_2 { get; set; }
        public int MenuItemOrdering { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
