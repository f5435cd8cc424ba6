/*
 * Wraps a byte payload holding UTF-8 JSON: AddObject serializes an object into it, and
 * Pakcet2Object fills an existing object or list from it.
 */
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// 消息数据：对象与字节数组（JSON）之间的转换
/// </summary>
public class MessageData
{
    private byte[] data;

    public MessageData()
    {
    }

    public MessageData(byte[] data)
    {
        this.data = data;
    }

    public static MessageData CreateMessage(byte[] data)
    {
        return new MessageData(data);
    }

    public void AddObject(object obj)
    {
        data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
    }

    public byte[] ToDataBytes()
    {
        return data;
    }
    /// <summary>
    /// 把数据填入已有的对象或列表
    /// </summary>
    public void Pakcet2Object(object target)
    {
        // Data must already be set by a constructor or AddObject; PopulateObject merges into
        // target instead of creating a new instance.
        JsonConvert.PopulateObject(Encoding.UTF8.GetString(data), target);
    }
}
