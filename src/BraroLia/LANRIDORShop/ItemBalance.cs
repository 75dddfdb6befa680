using System.Xml.Serialization;

namespace BraroLia.LANRIDORShop {
    /// <summary>
    /// One &lt;item&gt; of the items balance XML.
    /// </summary>
    [XmlType("item")]
    public class ItemBalanceSerialized {
        [XmlAttribute] public string name;
        [XmlAttribute] public int cost;
        [XmlAttribute] public int melee;
        [XmlAttribute] public int distance;
    }

    /// <summary>
    /// An item of the shop with the names of the variables that show it and of its ownership key.
    /// </summary>
    public class ItemBalance {
        public string name;
        public int cost;
        public int melee;
        public int distance;
        public string varItemCost;
        public string varItemDistance;
        public string varHasItem;

        public ItemBalance(ItemBalanceSerialized item) {
            name = item.name;
            cost = item.cost;
            melee = item.melee;
            distance = item.distance;
            varItemCost = "%ITEM_COST_" + name + "%";
            varItemDistance = "%ITEM_DISTANCE_" + name + "%";
            varHasItem = "hasItem_" + name;
        }
    }
}
