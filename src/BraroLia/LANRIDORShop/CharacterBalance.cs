/*
 * Turns one characters sheet row into a character's cost, taken from the row's first cell, and
 * builds two key strings from its name: %CHARACTER_COST_name% and hasCharacter_name.
 */
using System.Collections.Generic;

namespace BraroLia.LANRIDORShop {
    /// <summary>
    /// A characters sheet row: the cost.
    /// </summary>
    public class CharacterBalance {
        public string name;
        public int cost;
        public string varCost;
        public string varHasCharacter;

        public CharacterBalance(string name, List<int> row) {
            this.name = name;
            cost = row[0];
            varCost = "%CHARACTER_COST_" + name + "%";
            varHasCharacter = "hasCharacter_" + name;
        }
    }

    public class CharacterSkill {
    }
}
