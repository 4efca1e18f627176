using UnityEngine;

public enum BonusKind
{
	VipBonusGold = 0,
	VipBonusStars = 1,
	VipBonusRubies = 2,
	ChainedBonus = 3,
	RegistrationBonus = 4,
}

public enum BonusType
{
	PER_DAY = 0,
	/// <summary>
	/// Granted only once a day, following the reward list and starting from the first day.
	/// </summary>
	PER_DAY_CHAINED = 1,//Выдавать выдавать только 1 раз в день по спекрограмме, начиная с первого дня
	ONE_TIME = 2, // Одноразовое 
	REFERRAL = 3,
	VIP = 4
}
