/*
 * Campaign and race helpers: the race table starts empty, and both neighbouring-campaign lookups
 * return Campaign.None for any input.
 */
using UnityEngine;

public static class EnumHelper
{
	public static DictionaryFixed<Race, MonsterKind> RaceMonsterKinds = new DictionaryFixed<Race, MonsterKind>{
	};

	public static int CampaignToInt(Campaign c)
	{
		return (int) c;
	}

	public static Campaign GetPrevCampaign(Campaign campaign)
	{
		return Campaign.None;
	}

	public static Campaign GetNextCampaign(Campaign campaign)
	{
		return Campaign.None;
	}
}
