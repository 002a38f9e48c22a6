/*
 * Loads and saves a building's type, position and level by handing this object to JSONUtils
 * helpers, rather than naming each key by hand.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Keeps track of a single camp building.
/// </summary>
public class CampBuildingInfo
{    
    public CampBuildingInfo(JSONClass inJSON)
    {
        JSONUtils.LoadFieldsAndPropertiesFromJSON<CampBuildingInfo>(this, inJSON);
    }

    public CampBuildingType Type { get; private set; }
    public Vector3 Location { get; private set; }
    public int Level { get; private set; }

    public JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        JSONUtils.SetNodeFromPublicFieldsAndProperties<CampBuildingInfo>(json, this);
        return json;
    }
}
