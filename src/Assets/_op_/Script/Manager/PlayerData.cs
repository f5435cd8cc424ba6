/*
 * Player state stored as an ordered list of string key/value pairs; nothing here stops duplicate
 * keys.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家数据
/// </summary>
public class PlayerData
{
    public List<MateValue> mateValues = new List<MateValue>();
}

/// <summary>
/// 键值数据
/// </summary>
public class MateValue
{
    public string key;
    public string value;

    public MateValue(string key, string value)
    {
        this.key = key;
        this.value = value;
    }
}
