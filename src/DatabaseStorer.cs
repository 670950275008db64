/*
 * Stores string values by key in one JSON file under the app's persistent data folder, read once
 * into a shared static JSONObject on the first call of any public method. Save and DeleteKey
 * rewrite the whole file after each change, and a missing file is created empty on first use.
 */
using UnityEngine;
using System.IO;

public class DatabaseStorer : MonoBehaviour {
    static string filePath = Application.persistentDataPath+"/fashen.json";
    static JSONObject json;
    static bool isInit=false;

    private static void Init()
    {
        if (!isInit)
        {
            isInit = true;
            if (File.Exists(filePath)) {
                json = JSONObject.Create(File.ReadAllText(filePath));
            } else {
                File.WriteAllText(filePath,"");
                json = JSONObject.Create("");
            }
        }   
    }

    public static void Save(string key,string value)
    {
        Init();
        if (json.HasField(key))
            json.SetField(key, value);
        else
            json.AddField(key,value);
        File.WriteAllText(filePath, json.ToString());

    }

    public static string Load(string key,string value="")
    {
        Init();
        if (json.HasField(key))
            return json[key].str;
        else {
            // A missing key is written back with the default, so HasKey reports it afterwards and
            // later loads return that default.
            Save(key, value);
            return value;
        }
    }

    public static void DeleteKey(string key)
    {
        Init();
        if (json.HasField(key))
        {
            json.RemoveField(key);
            File.WriteAllText(filePath, json.ToString());
        }
    }

    public static bool HasKey(string key)
    {
        Init();
        return json.HasField(key);
    }


}
