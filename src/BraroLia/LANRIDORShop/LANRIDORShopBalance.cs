/*
 * A lazily created singleton holding the shop's balance tables for items, skills and characters,
 * built from a serialized array and two sheet tables. Each Init method replaces its list outright.
 * Skill lookups scan the list by name and return 0 for an unknown name or an out-of-range level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;

namespace BraroLia.LANRIDORShop {
    public class LANRIDORShopBalance {
        private static LANRIDORShopBalance instance;
        public List<ItemBalance> items;
        public List<SkillBalance> skills;
        public List<CharacterBalance> characters;

        private LANRIDORShopBalance() {
            IsInited = false;
        }

        public static LANRIDORShopBalance Instance {
            get {
                if (instance == null) {
                    instance = new LANRIDORShopBalance();
                }
                return instance;
            }
        }

        public bool IsInited { get; private set; }

        public void InitItemsBalance(ItemBalanceSerialized[] balance) {
            items = new List<ItemBalance>();
            for (int i = 0; i < balance.Length; i++) {
                // Items keep the order of the input array, and a null array throws before the list
                // is filled.
                items.Add(new ItemBalance(balance[i]));
            }
        }

        public void InitSkillsBalnce(SheetTable<int> balance) {
            skills = new List<SkillBalance>();
            foreach (string name in balance.rowNames) {
                // One SkillBalance is created per row name, in rowNames order.
                skills.Add(new SkillBalance(name, balance.GetRow(name)));
            }
        }

        public void InitCharactersBalnce(SheetTable<int> balance) {
            characters = new List<CharacterBalance>();
            foreach (string name in balance.rowNames) {
                characters.Add(new CharacterBalance(name, balance.GetRow(name)));
            }
            // IsInited is set only here, so it reports character initialization and says nothing
            // about items or skills.
            IsInited = true;
        }

        public CharacterSkill GetCharacterSkill(string characterName, string skillName) {
            return null;
        }

        /// <summary>
        /// Calling this before InitSkillsBalnce throws, because skills is still null.
        /// </summary>
        public int GetSkillValue(string skillName, int level) {
            foreach (SkillBalance skill in skills) {
                if(skill.name == skillName) {
                    if(level <= 0) {
                        return skill.baseValue;
                    }
                    // A level of n maps to values[n-1]. For example, with 3 values, level 3
                    // returns values[2] and level 4 returns 0.
                    return level <= skill.values.Count ? skill.values[level - 1] : 0;
                }
            }
            return 0;
        }

        public int GetSkillCost(string skillName, int level) {
            foreach(SkillBalance skill in skills) {
                if(skill.name == skillName) {
                    // Unlike GetSkillValue, this indexes values[level] directly. With 3 values,
                    // level 0 returns values[0], level 2 returns values[2] and level 3 returns 0.
                    return level < skill.values.Count ? skill.values[level] : 0;
                }
            }
            return 0;
        }
    }
} 
