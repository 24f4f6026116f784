using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A config table: its records in file order, read from the JSON array at Resources/Config/&lt;name&gt;,
/// and looked up by their id field.
/// </summary>
public class BNDataTable<T>
{
    public List<T> records = new List<T>();
    private Dictionary<int, T> _byId = new Dictionary<int, T>();

    public void Load(string name)
    {
        TextAsset text = Resources.Load<TextAsset>("Config/" + name);
        records = JsonConvert.DeserializeObject<List<T>>(text.text);
        System.Reflection.FieldInfo idField = typeof(T).GetField("id");
        _byId = new Dictionary<int, T>();
        foreach (T record in records)
        {
            _byId[(int)idField.GetValue(record)] = record;
        }
    }

    /// <summary>
    /// The record with this id, or null when there is none.
    /// </summary>
    public T GetRecord(int id)
    {
        T record;
        _byId.TryGetValue(id, out record);
        return record;
    }
}
