/*
 * Serializable data classes that JsonUtility turns into the save file and database JSON.
 * PlayerStats holds the levels, the write timestamp t and nested economy and identity objects,
 * which are created together with the stats.
 */
using System;
using System.Xml.Serialization;

namespace DataStructures
{
    [Serializable]
    public class PlayerEconomy
    {
        public int gold;
        public int emeralds;

        public PlayerEconomy() {

        }
    }

    [Serializable]
    public class PlayerInfo {
        public string uid = String.Empty;
        public string username = String.Empty;
        public string email = String.Empty;

        public PlayerInfo() {

        }

        public override string ToString() {
            return String.Format( "{0} ({1} : {2})", username, uid, email );
        }
    }

    [Serializable]
    public class PlayerStats
    {
        /// <summary>
        /// A missing save file or an empty database node yields these defaults: levels at 1 and
        /// defenses at 0.
        /// </summary>
        public int level = 1;

        public int damageLevel = 1;
        public int healthLevel = 1;

        public int magicalDefenseLevel = 0;
        public int physicalDefenseLevel = 0;
        public int elementalDefenseLevel = 0;

        /// <summary>
        /// Unix seconds set by DataManager on every write; 0 means never written, so such data
        /// loses any timestamp comparison in a sync.
        /// </summary>
        public int t = 0; //timestamp of when we wrote that data
        public PlayerEconomy playerEconomy = new PlayerEconomy();
        public PlayerInfo playerInfo = new PlayerInfo();

        public PlayerStats() {

        }

        public override string ToString() {
            // Index {9} puts the playerInfo text first, followed by the numeric fields in
            // declaration order.
            return string.Format("{9} => L {0}/ DL {1}/ HL {2}/ MDL {3}/ PDL {4}/ EDL {5} / G {6} / E {7} / T {8}", 
                    level, damageLevel, healthLevel, magicalDefenseLevel, physicalDefenseLevel, elementalDefenseLevel, playerEconomy.gold, playerEconomy.emeralds, t, playerInfo.ToString());
        }
    }

}
