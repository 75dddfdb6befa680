using System.Collections.Generic;

namespace BraroLia.LANRIDORShop {
    /// <summary>
    /// A skills sheet row: the base value, then one value per level.
    /// </summary>
    public class SkillBalance {
        public string name;
        public int baseValue;
        public List<int> values;

        public SkillBalance(string name, List<int> row) {
            this.name = name;
            baseValue = row[0];
            values = row.GetRange(1, row.Count - 1);
        }
    }
}
