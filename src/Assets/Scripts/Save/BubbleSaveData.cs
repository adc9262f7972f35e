/*
 * Holds one grid cell's saved bubble, meaning its type, power and infection flag, and converts it
 * to and from a '!'-separated token. The string constructor reads back what ToString writes, and
 * SaveData joins these tokens with commas.
 */
using Assets.Scripts.Save;
using UnityEngine;

namespace Assets.Scripts.Save
{
    public struct BubbleSaveData
    {
        public BubbleTypes BubbleType;
        public BubblePowers BubblePower;
        public bool IsInfected;

        public BubbleSaveData(BubbleTypes type, BubblePowers power, bool isInfected)
        {
            BubbleType = type;
            BubblePower = power;
            IsInfected = isInfected;
        }

        /// <summary>
        /// Parses a token written by ToString. A wrong field count is only logged: a missing power
        /// becomes 0, a missing infection flag becomes false, and each field present is read with
        /// ParseWithDefault(0).
        /// </summary>
        public BubbleSaveData(string data)
        {
            const int BubbleTypeIndex = 0;
            const int BubblePowerIndex = 1;
            const int IsInfectedIndex = 2;

            const int TotalNumberOfIndexes = 3;

            string[] brokenUpData = data.Split(SaveData.BubbleSaveDataDeliminator);

            if (brokenUpData.Length != TotalNumberOfIndexes)
            {
                Debug.LogErrorFormat("Bubble save data does not contain {0} elements, it contains {1} elements",
                    TotalNumberOfIndexes,
                    brokenUpData.Length);
            }

            BubbleType = (BubbleTypes)brokenUpData[BubbleTypeIndex].ParseWithDefault(0);
            BubblePower = (BubblePowers)(brokenUpData.Length > BubblePowerIndex ? brokenUpData[BubblePowerIndex].ParseWithDefault(0) : 0);
            // Only the exact value 1 counts as infected.
            IsInfected = brokenUpData.Length > IsInfectedIndex && brokenUpData[IsInfectedIndex].ParseWithDefault(0) == 1;
        }

        public override string ToString()
        {
            // An infected bubble of type 3 with power 0 is written as "3!0!1".
            return ((int)BubbleType).ToString() + SaveData.BubbleSaveDataDeliminator +
                ((int)BubblePower).ToString() + SaveData.BubbleSaveDataDeliminator + (IsInfected ? 1 : 0);
        }
    }
}
