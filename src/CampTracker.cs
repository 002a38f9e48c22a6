/*
 * Maps integer slot indices to building records and converts the whole map to and from a JSON
 * object whose keys are those indices written as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// This keeps track of which buildings are in the Player's Build Camp.
/// </summary>
public class CampTracker
{
    private Dictionary<int, CampBuildingInfo> _CampBuildingInfo = new Dictionary<int,CampBuildingInfo>();

    public CampTracker(JSONClass inJSON)
    {
        foreach(KeyValuePair<string, JSONNode> p in inJSON)
        {
            int index;
            // Keys that do not parse as integers are skipped; each accepted value must be a JSON
            // object, since it is cast directly.
            if(int.TryParse(p.Key, out index))
            {
                JSONClass campBuildingJSON = (JSONClass)p.Value;
                CampBuildingInfo campBuildingInfo = new CampBuildingInfo(campBuildingJSON);
                _CampBuildingInfo[index] = campBuildingInfo;    
            }
        }
    }

    public JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        foreach(KeyValuePair<int, CampBuildingInfo> p in _CampBuildingInfo)
        {
            json[p.Key.ToString()] = p.Value.GetAsJSON();
        }
        return json;
    }

    public CampBuildingInfo GetCampBuildingInfo(int inId)
    {
        CampBuildingInfo campBuildingInfo = null;
        // Returns null when no building is stored at that index.
        _CampBuildingInfo.TryGetValue(inId, out campBuildingInfo);
        return campBuildingInfo;
    }




}
