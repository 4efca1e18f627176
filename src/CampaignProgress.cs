/*
 * Holds a campaign's per-level progress records, keyed by level index, plus the highest unlocked
 * index, and converts them to and from JSON. Deserialization and serialization walk the same two
 * members in the same order. Each pushes a member name, and each dictionary key, onto PintHelper
 * before handling it and pops it afterwards, so the name stack stays balanced.
 */
using System;
using System.Collections.Generic;

using Boomlagoon.JSON;

public class CampaignProgress {
    /// <summary>
    /// The field initializer gives an empty dictionary, which stays in place when the JSON has no
    /// "levelProgress" object.
    /// </summary>
    public DictionaryFixed<int, LevelProgress> levelProgress = new DictionaryFixed<int, LevelProgress>();
    public pint maxUnlockedLevelIndex = 0;

    #region IJSONSerializable

    public static CampaignProgress Deserialize(string s) {
        return DeserializeJson(JsonObject.Parse(s));
    }
    public static CampaignProgress DeserializeJson(JsonObject source) {
        if (source == null) {
            return null;
        }

		CampaignProgress result = new CampaignProgress();                

		PintHelper.PushMemberName("levelProgress");
		JsonObject levelProgressitem = source.GetObject("levelProgress");
		if (levelProgressitem != null)
		{
			result.levelProgress = new DictionaryFixed<int, LevelProgress>();
			foreach (KeyValuePair<string, JSONValue> pair in levelProgressitem)
			{
				int temp;
				// Keys are written as plain integers and a leading '+' is tolerated on read, so
				// "+12" gives 12. An unparsable key leaves temp at 0, so "abc" gives 0.
				int.TryParse(pair.Key.TrimStart(new char[]{'+'}), out temp);
				PintHelper.PushMemberName(temp.ToString());
				LevelProgress tempProgress = LevelProgress.DeserializeJson(pair.Value.Obj);
				PintHelper.PopMemberName();
				result.levelProgress.Add(temp, tempProgress);
			}
		}
		PintHelper.PopMemberName();				
		PintHelper.PushMemberName("maxUnlockedLevelIndex");
		result.maxUnlockedLevelIndex = pint.Parse(source.GetValue("maxUnlockedLevelIndex"));
		PintHelper.PopMemberName();

        return result;
    }
    public string Serialize() {
        return SerializeJson().ToString();
    }
    public JsonObject SerializeJson() {
        JsonObject result = new JsonObject();

        // Type tag written into the JSON; DeserializeJson does not check it.
        result.Add("_t", "CampaignProgress");

		PintHelper.PushMemberName("levelProgress");
		if (levelProgress != null)
		{
			JsonObject levelProgressitem = new JsonObject();                
			foreach (KeyValuePair<int, LevelProgress> pair in levelProgress)
			{
				PintHelper.PushMemberName(pair.Key.ToString());
				if (levelProgressitem != null)
				{
					levelProgressitem.Add(pair.Key.ToString(), pair.Value.SerializeJson());   
				}
				PintHelper.PopMemberName();             
			}               
			result.Add("levelProgress", levelProgressitem);
		}
		PintHelper.PopMemberName();				
		PintHelper.PushMemberName("maxUnlockedLevelIndex");
		result.Add("maxUnlockedLevelIndex", maxUnlockedLevelIndex.EncryptForSave());
		PintHelper.PopMemberName();
        
        return result;
    }
    #endregion
}
