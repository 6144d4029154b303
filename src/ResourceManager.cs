/*
 * Builds Resources-relative prefab paths under a per-game root and loads or instantiates prefabs
 * from them. Every Create method goes through CreatePreb, which instantiates a new copy each call.
 * LoadEquipPrep returns the prefab itself without instantiating it.
 */
using System;
using UnityEngine;


public class ResourceManager : MonoBehaviour {
    public static string pathGamePref = "prefeb/" + GameConfig.gameName+"/game/";
    public static string pathUiPref = "prefeb/" + GameConfig.gameName + "/UI/";
    /// <summary>
    /// Static initializers run in textual order, so pathGamePref must stay declared above the paths
    /// built from it.
    /// </summary>
    public static string pathSencePref = pathGamePref + "scene/";
    public static string pathGameCorePref = pathGamePref + "core/";
    public static string pathParticlePref = "prefeb/" + GameConfig.gameName + "/Particles/";

    /// <summary>
    /// The path is relative to a Resources folder and has no file extension.
    /// </summary>
    private static GameObject CreatePreb(string path)
    {
        UnityEngine.Object prefByPath = Resources.Load(path, typeof(GameObject));
        return Instantiate(prefByPath) as GameObject;
    }

    public static GameObject CreateEquip(string equipName)
    {
        string path = pathGamePref + "equip/" + equipName;
        return CreatePreb(path);
    }

    public static GameObject LoadEquipPrep(string path)
    {
        string fullpath = pathGamePref + "equip/" + path;
        GameObject pref = Resources.Load(fullpath, typeof(GameObject)) as GameObject;
        return pref;
    }

    public static GameObject CreateGameObj(string resName)
    {
        string path = pathGamePref + resName;
        return CreatePreb(path);
    }

    public static GameObject CreateUiObj(string resName)
    {
        string path = pathUiPref + resName;
        return CreatePreb(path);
    }

    public static GameObject CreateGameObjFullPath(string path) {
        return CreatePreb(path);
    }
}
