/*
 * Per-level record of the best score and the number of failures, converted to and from JSON. Each
 * member name is pushed onto PintHelper while that member is handled.
 */
using Boomlagoon.JSON;

public class LevelProgress {
	public int MaxScores;
	public int TimesFailed;
	/// <summary>
	/// Parameterless constructor used by DeserializeJson, which then sets both fields.
	/// </summary>
	public LevelProgress() {}
	public LevelProgress(int maxScores)
	{
		MaxScores = maxScores;		
	}
	#region IJSONSerializable
	
	public static LevelProgress Deserialize(string s) {
		return DeserializeJson(JsonObject.Parse(s));
	}
	public static LevelProgress DeserializeJson(JsonObject source) {
		if (source == null) {
			return null;
		}
		
		LevelProgress result = new LevelProgress();                
		
		PintHelper.PushMemberName("MaxScores");
		result.MaxScores = (int)source.GetLong("MaxScores");
		PintHelper.PopMemberName();
		PintHelper.PushMemberName("TimesFailed");
		result.TimesFailed = (int)source.GetLong("TimesFailed");
		PintHelper.PopMemberName();
		
		return result;
	}
	public string Serialize() {
		return SerializeJson().ToString();
	}
	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		
		// Same "_t" tag as the other savers; DeserializeJson does not read it.
		result.Add("_t", "LevelProgress");
		
		PintHelper.PushMemberName("MaxScores");
		result.Add("MaxScores", (long)MaxScores);
		PintHelper.PopMemberName();
		PintHelper.PushMemberName("TimesFailed");
		result.Add("TimesFailed", (long)TimesFailed);
		PintHelper.PopMemberName();
		
		return result;
	}
	#endregion
}
