/*
 * Hands out characters from a stored, shuffled sequence, so that each full pass contains every
 * supplied character exactly as often as supplied, with special characters spread across the pass.
 * The sequence, its read position and a version number are kept in an IDataStore under keys built
 * from the prefix. GetNextType rebuilds the sequence when it is missing, used up or built for
 * another version. It then returns the next character and stores the advanced position.
 */
using System;
using System.Collections.Generic;
using RandomUtil;
using Miraren.TravellersCafe.Model;

namespace Miraren.Util
{
    public class FixedSetLootTable
    {
        List<char> regularChar;
        List<char> specialChar;
        /// <summary>
        /// Keeps tables with different prefixes from reading each other's stored keys.
        /// </summary>
        string dataStorePrefix;

        /// <summary>
        /// When this differs from the stored version, the next call drops the stored sequence and
        /// builds a new one.
        /// </summary>
        int version;
        const string KEY_USAGE_INDEX = "USE_INDEX";
        const string KEY_LOOT_STRING = "LOOT_STRING";
        const string KEY_VERSION = "VERS";

        public FixedSetLootTable(string dataStorePrefix, char[] regularChar, char[] specialChar, int version)
        {
            this.dataStorePrefix = dataStorePrefix;
            this.regularChar = new List<char>(regularChar);
            this.specialChar = new List<char>(specialChar);
            this.version = version;
        }

        /// <summary>
        /// Builds repeated input characters; for example, 'a' with a count of 3 gives three 'a'
        /// characters.
        /// </summary>
        public static char[] GetRepeatedChar(char c, int repeatCount)
        {
            char[] result = new char[repeatCount];
            for (int i = 0; i < repeatCount; i++)
            {
                result[i] = c;
            }
            return result;
        }

        public char GetNextType(IDataStore dataStore, Generator random)
        {
            string myKeyLootString = "FSLT." + dataStorePrefix + "." + KEY_LOOT_STRING;
            string myKeyUsageIndex = "FSLT." + dataStorePrefix + "." + KEY_USAGE_INDEX;
            string myKeyVersion = "FSLT." + dataStorePrefix + "." + KEY_VERSION;

            string lootString = dataStore.GetDataStoreValue(myKeyLootString, (string)null);
            int usageIndex = dataStore.GetDataStoreValue(myKeyUsageIndex, 0);
            int curVersion = dataStore.GetDataStoreValue(myKeyVersion, 0);
            if (string.IsNullOrEmpty(lootString) || usageIndex >= lootString.Length || curVersion != version)
            {
                // The shuffled lists are stored back into the fields, so a later rebuild in the
                // same instance starts from this order.
                specialChar = ArrayUtil.ShuffleList(specialChar, random);
                regularChar = ArrayUtil.ShuffleList(regularChar, random);
                // Example: 10 regular and 3 special characters give 3 regular characters per
                // group, with 1 left over.
                int charCountPerSpecial = regularChar.Count / specialChar.Count;
                if (charCountPerSpecial <= 0)
                {
                    throw new Exception("FixedSetLootTable expects more regular than specialChar");
                }
                int rIndex = 0;
                List<List<char>> groupedChar = new List<List<char>>();

                for (int i = 0; i < specialChar.Count; i++)
                {
                    char cSpecial = specialChar[i];
                    List<char> list = new List<char>();
                    list.Add(cSpecial);

                    for (int j = 0; j < charCountPerSpecial; j++)
                    {
                        list.Add(regularChar[rIndex++]);
                    }
                    groupedChar.Add(list);
                }
                // Groups are shuffled before leftovers are added, so which groups get an extra
                // character is random.
                groupedChar = ArrayUtil.ShuffleList(groupedChar, random);
                int remainingChar = regularChar.Count - rIndex;
                for (int i = 0; i < remainingChar; i++)
                {
                    // Leftovers are dealt round-robin; with 1 leftover and 3 groups, the first
                    // group in shuffled order ends up with 5 characters.
                    int remainingCharIndexMod = i % groupedChar.Count;
                    groupedChar[remainingCharIndexMod].Add(regularChar[rIndex++]);
                }
                for (int i = 0; i < groupedChar.Count; i++)
                {
                    // Shuffling within each group puts its one special character at a random
                    // position inside that group's stretch of the sequence.
                    groupedChar[i] = ArrayUtil.ShuffleList(groupedChar[i], random);
                }

                lootString = "";
                foreach (List<char> group in groupedChar)
                {
                    foreach (char c in group)
                    {
                        lootString += c.ToString();
                    }
                }

                usageIndex = 0;
                // The index, string and version are written together, so the next call reads a
                // consistent new sequence.
                dataStore.SetDataStoreValue(myKeyUsageIndex, usageIndex);
                dataStore.SetDataStoreValue(myKeyLootString, lootString);
                dataStore.SetDataStoreValue(myKeyVersion, version);
            }
            // After a rebuild usageIndex is 0; otherwise the check above has already confirmed it
            // is below the string length.
            char ret = lootString[usageIndex];
            usageIndex++;
            dataStore.SetDataStoreValue(myKeyUsageIndex, usageIndex);
            return ret;
        }
    }
}
