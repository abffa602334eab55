/*
 * Generates random names made of one uppercase letter and two digits, and rejects any name in a
 * reserved set. The reserved set is built on the first call from the names in special character
 * configs, the player's name and one fixed name. It is then cached in a static array. The second
 * overload also excludes names the caller passes in.
 */
using System.Linq;
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Helpers
{
    public static class CharacterHelper
    {
        static string[] specialNames;
        public static string RandomName()
        {
            if (specialNames == null)
                InitSpecialNames();

            return RandomNameWithout(new HashSet<string>(specialNames));
        }

        /// <summary>
        /// 方法自动生成一个名字，并且排除掉excludedNames中的名字
        /// </summary>
        /// <param name="excludedNames"></param>
        /// <returns></returns>
        private static string RandomNameWithout(HashSet<string> excludedNames)
        {
            string name;
            // Draws again until the name is not excluded, so the call returns only once an
            // unexcluded candidate turns up.
            do
            {
                // Range with ints excludes its upper bound, so 65..90 gives A–Z and 0..99 is
                // padded to two digits. For example, 16 and 7 give "Q07", out of 2600 possible
                // names.
                name = $"{(char)UnityEngine.Random.Range(65, 91)}{UnityEngine.Random.Range(0, 100):D2}";
            } while (excludedNames.Contains(name));

            return name;
        }

        private static void InitSpecialNames()
        {
            var items = ((from item in SingletonEntity<GameConfigManager>.Instance.characterList
                          where item.special && item.specialConfig != null && !string.IsNullOrEmpty(item.specialConfig.name)
                          select item.specialConfig.name)).ToList();
            // The array is cached after this runs, so a player name set after the first call is
            // not in the reserved set.
            items.Add(GameManager.Setting.playerName);
            items.Add("A02"); // 必须要单独判处
            specialNames = items.ToArray();
        }

        public static string RandomName(string[] without)
        {
            if (specialNames == null)
                InitSpecialNames();

            return RandomNameWithout(new HashSet<string>(specialNames.Concat(without)));
        }
    }
}
