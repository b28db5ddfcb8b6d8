/*
 * Holds the payment pop-up controls as JSON dictionaries. data comes from either the bundled
 * Resources text or a file written by WriteData, chosen by useDefault, while defaultData always
 * comes from the bundled text; the constructor loads both through RefreshData. For keys with a
 * fixed set of allowed values, the getters read data and fall back to the same key in defaultData
 * when the value is outside that set, so both sources must hold every key that is read. Gift
 * settings sit two levels deep, under specialGiftsMap and then a "type_N" entry.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using CustomET;

namespace SolbeTro
{
/// <summary>
/// 支付控制数据
/// </summary>
public class PayControlJsonData : Singleton<PayControlJsonData>
{
	#region 构造函数 & 成员变量

	private const string DefaultFilePath = "PayControl";
	private const string FileName = "PayControl.txt";
	/// <summary>
	/// Static and read only inside RefreshData, so a change takes effect at the next RefreshData
	/// call.
	/// </summary>
	public static bool useDefault = true;
    //整体控制变量
    public Dictionary<string, object> data = new Dictionary<string, object>();
    public Dictionary<string, object> defaultData = new Dictionary<string, object>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public PayControlJsonData()
	{
		RefreshData();
	}
	#endregion

	/// <summary>
	/// 读取json
	/// </summary>
	public void RefreshData()
	{
		string strData;
		if (useDefault)
		{
			// Resources.Load takes the path without its extension, so this resolves the bundled
			// PayControl text asset.
			TextAsset textData = Resources.Load(DefaultFilePath) as TextAsset;
			strData = textData.text;
			// If the JSON root is not an object, the as-cast leaves data null.
			data = Json.Deserialize(strData) as Dictionary<string, object>;
		}
		else
		{
			// Reads the saved file that WriteData produces.
			strData = FileTool.ReadFile(FileName);
			data = Json.Deserialize(strData) as Dictionary<string, object>;
		}

        //任意情况获取默认值
        strData = (Resources.Load(DefaultFilePath) as TextAsset).text;
        // defaultData is reloaded even when data also came from the bundled text, in which case
        // both dictionaries hold equal content.
        defaultData = Json.Deserialize(strData) as Dictionary<string, object>;
    }

	/// <summary>
	/// 写入json
	/// </summary>
	public static void WriteData(string content)
	{
		// Only writes the file; data keeps its old content until RefreshData runs with useDefault
		// false.
		FileTool.createORwriteFile(FileName, content);
	}

	#region Get方法
	/// <summary>
	/// 获得int类型
	/// </summary>
	public int GetInt(string key)
	{
		// JSON values come back as boxed objects, so each is turned to text and parsed; a missing
		// key or non-integer text throws.
		int resultData = int.Parse(data[key].ToString());
        //----------------------------start 逻辑设定判断非法值--------------------------------
        switch (key)
        {
            // These keys act as flags: anything but 0 or 1, e.g. a mall value of 5, is replaced by
            // the default's value. Other keys, such as guide, pass through unchecked.
            case "mall":
            case "threeYuan":
            case "oneKey":
            case "recommend":
            case "twoButtrn":
            case "chargingShow":
                if (resultData != 1 && resultData != 0)//除0和1默认使用本地Default表中的数据覆盖
                {
                    resultData = int.Parse(defaultData[key].ToString());
                }
                break;
        }
        //----------------------------end---------------------------------------------------
        return resultData;
	}

	/// <summary>
	/// 获得string类型
	/// </summary>
	public string GetString(string key)
	{
		// Returns the value's text. Only chargingCueFuzziness is checked; it accepts "0" to "3"
		// and falls back to the default's text otherwise, e.g. for "4" or "1.0".
		string resultData = data[key].ToString();
        //----------------------------start 逻辑设定判断非法值--------------------------------
        switch (key)
        {
            case "chargingCueFuzziness":
                if (resultData != "0" && resultData != "1" && resultData != "2" 
                    && resultData != "3") //规定 除了0，1，2，3之外的都是非法值----默认使用本地Default表中的数据覆盖
                {
                    resultData = defaultData[key].ToString();
                }
                break;
        }
        //----------------------------end---------------------------------------------------
        return resultData;

    }
    #endregion


    #region SpecialGiftsMap相关Get的方法

    /// <summary>
    /// 获得js数据中的字典 一级 (一级字典中有9个二级字典, 每个字典都代表一种类型)
    /// </summary>
    private Dictionary<string, object> GetDictionary(string mainKey, string subKey, bool isUseDefaultData = false)
    {
        // Picks the source, then casts the first-level entry and its subKey entry to dictionaries.
        // A missing key throws KeyNotFoundException, and a non-object entry throws
        // InvalidCastException.
        if (!isUseDefaultData)//如果不是使用的默认值
        {
            Dictionary<string, object> dataMap = (Dictionary<string, object>)data[mainKey];//一级字典
            return (Dictionary<string, object>)dataMap[subKey];//返回二级字典
        }
        else
        {
            Dictionary<string, object> dataMap = (Dictionary<string, object>)defaultData[mainKey];//一级字典
            return (Dictionary<string, object>)dataMap[subKey];//返回二级字典
        }
    }

    /// <summary>
    /// 使用默认值传TRUE，获得对应类型的gift字典 --- 传数字转成字符串 --可传"type_1" --或1.toString()
    /// </summary>
    private Dictionary<string, object> GetSpecialGiftsMap(string subKey, bool isUseDefaultData = false)
    {
        // Fixes the first-level key to specialGiftsMap; subKey must be the full "type_N" text.
        return GetDictionary("specialGiftsMap", subKey, isUseDefaultData);
    }

    /// <summary>
    /// 获得对应类型的gift字典中,增加的, 数据类型为int类型的key的值
    /// </summary>
    public int GetIntOfSpecialGiftsMap(int type, string key)
    {
        // Both type maps are fetched before the key is examined, so defaultData needs the same
        // "type_N" entry even for keys that are never checked.
        Dictionary<string, object> jsDataMap = GetDictionary("specialGiftsMap", "type_" + type, false);
        Dictionary<string, object> defaultDataMap = GetDictionary("specialGiftsMap", "type_" + type, true);

        // Each branch below returns the default's value at once when the value is outside that
        // type's allowed set. Keys that are not listed, and types outside 1 to 9, return the
        // parsed value unchanged.
        int resultData = int.Parse(jsDataMap[key].ToString());

        //----------------------------start 逻辑设定判断非法值--------------------------------
        if (type == 1)//type 1
        {
            switch (key)
            {
                //弹出策略--规定除了1，2，3之外的都是非法值    -----------(1新手引导回弹 2支付后 开始游戏界面弹 3支付后 生命耗尽界面弹)
                case "popRule":
                    if (resultData != 1 && resultData != 2 && resultData != 3)//默认使用本地Default表中的数据覆盖
                        { return int.Parse(defaultDataMap[key].ToString()); }
                    break;

                //尾随一同时并弹--规定除了0，1之外的都是非法值  -----------(0关闭 1启动)
                case "followUp":
                    if (resultData != 0 && resultData != 1)//默认使用本地Default表中的数据覆盖
                        { return int.Parse(defaultDataMap[key].ToString()); }
                    break;

                 //引导标记----规定除了0，1之外的都是非法值 ------- (0上架模板 1通用新手引导)
                case "leadSign":
                    if (resultData != 0 && resultData != 1)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }
        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 2)//type 2
        {

            switch (key)
            {
                //弹出策略--规定除了1，2，345之外的都是非法值  -----------(1支付2D按钮手动支付 2玩法说明弹出支付 3.开始游戏弹出支付 4自动弹出支付 5游戏结束弹出支付)
                case "popRule":
                    // Example: type 2 with popRule 7 falls outside 1..5, so the method returns
                    // defaultData's popRule for type_2.
                    if (resultData != 1 && resultData != 2 && resultData != 3 && resultData != 4 && resultData != 5)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }

        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 3)//type 3
        {

            switch (key)
            {
                //弹出策略--规定除了0，1之外的都是非法值  -----------(0不限弹出次数 1每次开始游戏弹出支付)
                case "popLimit":
                    if (resultData != 0 && resultData != 1)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }

        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 4)//type 4
        {

            switch (key)
            {
                //弹出策略--规定除了013之外的都是非法值  -----------(0关闭支付  1前端LEAD支付  3外部模板LEAD支付)
                case "popRule":
                    if (resultData != 0 && resultData != 1 && resultData != 3)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }

        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 5)
        {
            switch (key)
            {
                //弹出策略--规定除了1，2之外的都是非法值  -----------(1游戏游戏开始连续支付  2游戏结束连续支付)
                case "popRule":
                    if (resultData != 1 && resultData != 2)//默认使用本地Default表中的数据覆盖
                        { return int.Parse(defaultDataMap[key].ToString()); }
                    break;

                //关闭按钮--规定除了0，1之外的都是非法值 ------- (0没关闭 1关闭按钮)
                case "closeButton":
                    if (resultData != 0 && resultData != 1)//默认使用本地Default表中的数据覆盖
                        { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }
        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 6)//type 6
        {

            switch (key)
            {
                //弹出策略--规定除了1，2之外的都是非法值  -----------(1支付前支付后过场界面弹 2支付游戏开始前弹出 3支付游戏开始后弹出)
                case "popRule":
                    if (resultData != 1 && resultData != 2)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }

        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 7)//type 7
        {

            switch (key)
            {
                //收费方式--规定除了1，2之外的都是非法值  -----------(1按下载计费 2按道具计费)
                case "chargeType":
                    if (resultData != 1 && resultData != 2)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }
        }


        //-----------------------------------------------分割线--------------------------------
        if (type == 8)//type 8
        {
            switch (key)
            {
                //弹出策略--规定除了1，2之外的都是非法值  -----------(1游戏结束弹出支付 2自动弹出支付)
                case "popRule":
                    if (resultData != 1 && resultData != 2)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }
        }

        //-----------------------------------------------分割线--------------------------------
        if (type == 9)
        {
            switch (key)
            {
                //弹出策略--规定除了0，1，2，3，4之外的都是非法值  -----------(0累计施放刺客技能支付 1累计丢出炸弹支付 2进入boss维度后开始支付 3boss出现后支付 4BOSS进入后自动弹出支付)
                case "popRule":
                    if (resultData != 0 && resultData != 1 && resultData != 2 && resultData != 3 && resultData != 4)//默认使用本地Default表中的数据覆盖
                    { return int.Parse(defaultDataMap[key].ToString()); }
                    break;
            }
        }


        return resultData;
    }

    /// <summary>
    /// 获得对应类型的gift字典中,增加的, 数据类型为string类型的key的值
    /// </summary>
    public string GetStringOfSpecialGiftsMap(int type, string key)
    {
        Dictionary<string, object> jsDataMap = GetDictionary("specialGiftsMap", "type_" + type, false);
        // String gift values get no range check and no default fallback.
        return jsDataMap[key].ToString();
    }
    #endregion

    /// <summary>
    /// 获得是否显示支付
    /// </summary>
    /// <returns></returns>
    public bool GetChargingShow()
	{
		// True only when the checked chargingShow value is exactly 1.
		return GetInt("chargingShow") == 1 ? true : false;
	}
	
	/// <summary>
	/// 获得是否支付时遮罩特效
	/// </summary>
	/// <returns></returns>
	public bool GetUseGuide()
	{
		// guide is not in GetInt's checked list, so any integer other than 1 gives false.
		return GetInt("guide") == 1 ? true : false;
	}

	/// <summary>
	/// 0 完全通用  1 google pay 分离
	/// </summary>
	/// <returns></returns>
	public int GetGiftsType()
	{
        // Unlike the other getters, a missing giftsType key in data falls back to defaultData
        // instead of throwing; a present but non-integer value still throws.
        if (data.ContainsKey("giftsType"))
            return int.Parse(data["giftsType"].ToString());

        return int.Parse(defaultData["giftsType"].ToString());
	}
}
}
