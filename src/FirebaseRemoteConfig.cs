/*
 * Serves config values from a static in-memory table filled by SetDefaults; GetValue wraps each
 * entry's text in a ConfigValue that converts it on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirebaseRemoteConfig : MonoBehaviour
{
    static Dictionary<string, object> dictionary = new Dictionary<string, object>();

    public static void SetDefaults(Dictionary<string, object> defaults)
    {
        dictionary = defaults;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public static ConfigValue GetValue(string key, string configNamespace = null)
    {
        ConfigValue result;
        // A missing key is not an error here: the result holds a text that fails the numeric and
        // boolean conversions, and callers in GameManager catch that failure.
        if (dictionary.ContainsKey(key))
            result = new ConfigValue(dictionary[key].ToString());
        else
            result = new ConfigValue("not contains key" + key);
        return result;
    }
}


public class ConfigValue
{
    string value;

    public ConfigValue(string data)
    {
        value = data;
    }

    public bool BooleanValue
    {
        get
        {
            // Each conversion parses the stored text again and throws on text it cannot parse.
            return System.Convert.ToBoolean(StringValue);
        }
    }

    public double DoubleValue
    {
        get
        {
            return System.Convert.ToDouble(StringValue);
        }
    }

    public long LongValue
    {
        get
        {
            return System.Convert.ToInt64(StringValue);
        }
    }

    public string StringValue
    {
        get
        {
            return value;
        }
    }
}
