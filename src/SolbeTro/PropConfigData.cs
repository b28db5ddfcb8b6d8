/*
 * Loads the prop config CSV and reads a prop's name, type and numeric bonuses by id. The numeric
 * getters use float.TryParse, so a missing id or an unparsable cell gives 0 instead of throwing.
 */
using UnityEngine;

namespace SolbeTro
{
public class PropConfigData : CsvDataBase<PropConfigData>
{
    public PropConfigData()
    {
        InitData("Data/RunSceneConfig/PropConfigData");
    }

    public void RefreshData()
    {
        InitData("Data/RunSceneConfig/PropConfigData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    /// <summary>
    /// Takes an id, so it overloads object.GetType() rather than replacing it; it returns the Type
    /// column text.
    /// </summary>
    public string GetType(int id)
    {
        return GetProperty("Type", id);
    }

    /// <summary>
    /// 获得每种类型道具持续时间
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public float GetTime(int id)
    {
        string value = GetProperty("Time", id);
        float time;
        bool flag = float.TryParse(value, out time);
        return flag ? time : 0;
    }

    /// <summary>
    /// Shared parser for the Add* columns; it follows the same rule as GetTime and gives 0 on
    /// failure.
    /// </summary>
    private float GetFloat(string name, int id)
    {
        string value = GetProperty(name, id);
        float time;
        bool flag = float.TryParse(value, out time);
        return flag ? time : 0;
    }

    public float GetAddScore(int id)
    {
        return GetFloat("AddScore", id);
    }

    public float GetAddCoin(int id)
    {
        return GetFloat("AddCoin", id);
    }

    public float GetAddKillScore(int id)
    {
        return GetFloat("AddKillScore", id);
    }

    public float GetAddHp(int id)
    {
        return GetFloat("AddHp", id);
    }

    public float GetAddMp(int id)
    {
        return GetFloat("AddMp", id);
    }
}
}
