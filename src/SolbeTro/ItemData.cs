/*
 * Reads the item CSV and turns an item's ModelName and EffectName cells into placement records.
 * Each cell lists entries separated by '|'. Each entry holds a name and an optional position,
 * rotation and scale separated by '*', and each vector is written as x^y^z. GetModelsInfo and
 * GetEffectInfo share this parsing through StringToVector.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ItemData : CsvDataBase<ItemData>
    {
        public ItemData()
        {
            InitData("Data/RunSceneConfig/ItemData");
        }

        /// <summary>
        /// Reloads the CSV into a fresh table, replacing all earlier values.
        /// </summary>
        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/ItemData");
        }

        public string GetEditName(int Id)
        {
            return GetProperty("EditName", Id);
        }

        public string GetPrefableName(int Id)
        {
            return GetProperty("PrefableName", Id);
        }

        public EditItemType GetPrefableItemType(int Id)
        {
            // Enum.Parse throws on text that names no EditItemType member, including the empty
            // string returned for a missing item.
            return (EditItemType)System.Enum.Parse(typeof(EditItemType), GetProperty("ItemType", Id));
        }

        /// <summary>
        /// Example: "Coin*0^1^0|Glow*0^0^0*0^90^0" yields Coin at (0,1,0) with zero rotation and
        /// unit scale, then Glow at the origin rotated 90 on y. An empty cell still splits into one
        /// entry with an empty name.
        /// </summary>
        public ItemModelsInfo[] GetModelsInfo(int Id)
        {
            string modelsStr = GetProperty("ModelName", Id);

            string[] itemModels = modelsStr.Split('|');
            ItemModelsInfo[] modelsInfo = new ItemModelsInfo[itemModels.Length];

            for (int i = 0; i < itemModels.Length; i++)
            {
                ItemModelsInfo modelInfo = new ItemModelsInfo();

                string[] modelContent = itemModels[i].Split('*');
                // Split always returns at least one element, so this test always holds.
                if (modelContent.Length > 0)
                {
                    modelInfo.Name = modelContent[0];
                }

                modelInfo.LocalPos = modelContent.Length > 1 ? StringToVector(modelContent[1]) : Vector3.zero;
                modelInfo.LocalRot = modelContent.Length > 2 ? StringToVector(modelContent[2]) : Vector3.zero;
                // Scale defaults to one, not zero, so an omitted scale keeps the object at its
                // natural size.
                modelInfo.LocalScal = modelContent.Length > 3 ? StringToVector(modelContent[3]) : Vector3.one;

                modelsInfo[i] = modelInfo;
            }
            return modelsInfo;
        }

        /// <summary>
        /// Parses EffectName with the same entry format as GetModelsInfo.
        /// </summary>
        public ItemEffectInfo[] GetEffectInfo(int Id)
        {
            string effectsStr = GetProperty("EffectName", Id);

            string[] itemEffects = effectsStr.Split('|');

            ItemEffectInfo[] effectInfo = new ItemEffectInfo[itemEffects.Length];
            for (int i = 0; i < itemEffects.Length; i++)
            {
                ItemEffectInfo modelInfo = new ItemEffectInfo();

                string[] effectContent = itemEffects[i].Split('*');
                if (effectContent.Length > 0)
                {
                    modelInfo.Name = effectContent[0];
                }

                modelInfo.LocalPos = effectContent.Length > 1 ? StringToVector(effectContent[1]) : Vector3.zero;
                modelInfo.LocalRot = effectContent.Length > 2 ? StringToVector(effectContent[2]) : Vector3.zero;
                modelInfo.LocalScal = effectContent.Length > 3 ? StringToVector(effectContent[3]) : Vector3.one;

                effectInfo[i] = modelInfo;
            }
            return effectInfo;
        }

        /// <summary>
        /// Builds the x^y^z form from Vector3 text by removing the parentheses and turning commas
        /// into '^'.
        /// </summary>
        private string VectorToString(Vector3 vec)
        {
            return vec.ToString().Replace("(", string.Empty).Replace(")", string.Empty).Replace(",", "^");
        }

        /// <summary>
        /// Expects at least three '^'-separated parts; fewer parts throw IndexOutOfRangeException.
        /// </summary>
        private Vector3 StringToVector(string vecStr)
        {
            string[] contents = vecStr.Split('^');
            Vector3 vec = new Vector3(contents[0].ToFloat(), contents[1].ToFloat(), contents[2].ToFloat());
            return vec;
        }
    }

    /// <summary>
    /// Name and local transform for one child object; the two subclasses add no members and only
    /// tell models from effects.
    /// </summary>
    public class ItemElementInfo
    {
        public string Name;
        public Vector3 LocalPos;
        public Vector3 LocalRot;
        public Vector3 LocalScal;
    }

    public class ItemModelsInfo : ItemElementInfo
    {

    }

    public class ItemEffectInfo : ItemElementInfo
    {

    }
}
