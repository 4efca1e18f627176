/*
 * Project-wide enums, one delegate type and one interface shared by gameplay, editor, store and
 * platform code. Many members carry explicit numbers, some with gaps, and casts such as
 * EnumHelper.CampaignToInt turn members into those numbers, so when adding a member keep the
 * existing values and choose an unused one. Flag and wildcard members are noted where they are
 * declared.
 */
using System;
using UnityEngine;

public enum ArtifactKind
{
    None                = 0,
    Crown               = 1,
    DeadlyRuby          = 2,
    Ring                = 3,
    Ruby                = 4,
    RubyRing            = 5,
    UltimateRuby        = 6,
    UnlockerRuby        = 7
}

/// <summary>
/// Values are explicit and skip 8, 10 and 13, so members cannot be treated as a dense index.
/// </summary>
public enum BuildTargetGroupDaldeRio
{
	Unknown         = 0,
	Standalone      = 1,
	WebPlayer       = 2,
	Wii             = 3,
	iPhone          = 4,
	PS3             = 5,
	XBOX360         = 6,
	Android         = 7,
	GLESEmu         = 9,
	NaCl            = 11,
	FlashPlayer     = 12,
	Metro           = 14,
	WP8             = 15,
	BB10            = 16,
	Tizen           = 17

}

enum BrushKind
{
	None = 0,
	Available,
	Pasable,
	Cage,
	Empty,
	NoJelly,
	Jelly,
	Jelly2,
	Chocolate,
	MovingJelly,
	Candy,
	Collector,
	Default
}

/// <summary>
/// Each single effect is a distinct power of two, so effects combine with bitwise OR; 8 is left
/// unused between X and Quad.
/// </summary>
[Flags]
public enum BurnEffect
{
	None                = 0,
	Vertical            = 1,
	Horizontal          = 2,
	X                   = 4,
	Quad                = 16,
	Stop                = 32,

	/// <summary>
	/// Cross is 1 + 2 = 3 and Star is 3 + 4 = 7, so a Star value also contains Vertical, Horizontal
	/// and X when tested bit by bit.
	/// </summary>
	Cross               = Vertical + Horizontal,
	Star                = Cross + X,
}

public enum BurnKind
{
	Direct,
	Splash
}

/// <summary>
/// CampaignToInt returns these numbers directly, so FirstCampaign maps to 1 and Update to 2.
/// </summary>
public enum Campaign
{
    None = 0,
    FirstCampaign = 1,

    Update = 2
}

/// <summary>
/// Values skip 3, 4 and 6; ScoresSetup.GetContentScores gives 100 for Jelly, Jelly2 and
/// MovingJelly, 10 for Chocolate, and logs an error with 0 for Normal.
/// </summary>
public enum CellKind
{
	Normal              = 0,
	Jelly               = 1,
	Jelly2              = 2,
	Chocolate           = 5,
	MovingJelly         = 7,
}

public enum ColorKind
{
	/// <summary>
	/// Random is 0 and acts as a wildcard in CandyHelper.Fit, matching any start color.
	/// </summary>
	Random      = 0,
	Green0      = 1,
	Red1        = 2,
	Yellow2     = 3,
	Violet3     = 4,
	Orange4     = 5,
	Blue5       = 6
}

public enum CornerFillKind
{
	Default,
	Random,
	Anternation
}

public enum DefeatMode
{
	None = 0,
	Resurrect = 1,
	HeroDeath = 2,
	Restart = 3
}

public enum DifficultyLevel {
    None = 0,
    Easy = 1,
    Normal = 2,
    Hard = 3,
    Insane = 4
}

public delegate void OnScreenSizeChange();

public enum ErrorKind
{
    None,
    Debug,
    Warning,
    Error,
    Fatal
}

enum FallDirection
{
	None,
	Left,
	Right
}
public enum Ferr2DT_FillMode
{
	Closed = 0,     // Closed curve mode.
	Skirt = 1,      // Borders the bottom of mesh an extends it to specifice skirt point.
	None = 2,       // Does not build any bottom portion of mesh.
	InvertedClosed = 3, // Close but reversed so hole in middle

	FillOnlyClosed = 4,
	FillOnlySkirt = 5,

}
public enum Ferr2DT_TerrainDirection
{
	Top,
	Left,
	Right,
	Bottom,

	/// <summary>
	/// None is placed at 100, apart from the four directions numbered 0 to 3, so it can be told
	/// from a real side by value.
	/// </summary>
	None = 100,
}
public interface Ferr2D_IPath
{
	void RecreatePath( bool aFullRebuild );
}

/* Loop mode choice */
public enum Ferr2D_LoopMode
{
	Stop,  // Stops animation once end of path spline is reached.
	Loop,  // Starts over from the beginning of the spline and moves along it again.
	Next,  // Moves to the next Transform within the sibling structure.
}

public enum Ferr_JSONType
{
	String,         // "String"
	Number,         // \-?[0-9]+(.[0-9]+)?([eE][+\-]?[0-9]+)?
	Object,         // { "Keys" : "Hold JSON data (Values)" }
	Array,          // [ "Arrays", "Hold values..." ]
	Bool,           // true | false
}

public enum FinishState
{
	None,
	Win,
	Disconnected,
	Lose
}

public enum GameKind
{
	Dev, // Game from config file
	Campaign, // Play campaign level
	Editor, // Edit level
	RandomServerLevel, // Play one level from server config
}	

public enum GameType
{
	None        = 0, 
	Dev         = 1,
	Skirmish    = 2,
	Campaign    = 3,
	Network     = 4,
	AfterNetwork = 5
}

public enum GiftType
{
	LIFE, // дарит жизнь
	GIFT, // просит жизнь
	ACCEPT, // принял жизнь
	REJECT, // отказал
	UNLOCK, // unlock message
	MESSAGE // Other message
}

public enum GoldPack
{
	/// <summary>
	/// Pack25 is the default value 0, which is also what RubySetup's first GoldPackConfig gets
	/// since it sets no Pack.
	/// </summary>
	Pack25,
	Pack50,
	Pack100,
	Pack200,
	Pack500,
	Pack1000,
}

/// <summary>
/// Explicit values with wide gaps; CandyHelper.HasColor names the kinds that carry a color, and
/// ScoresSetup.GetScore scores per kind, logging an error and returning 0 for kinds it does not
/// list, such as Harvest.
/// </summary>
public enum ItemKind
{
	None = 0, // For constructor
	Normal = 1,
	Harvest = 7,
	BonusTime = 10, // For constructor
	BonusTurn = 11, // For constructor
	BonusBooster = 12, // For constructor

	Cage = 16,
	VericalEffect = 17,
	HorizontalEffect = 18,
	QuadEffect = 19,
	Creme = 20,
	NonEmpty = 21,
	Creme2 = 22,
	Bomb = 23,
	Key = 24,
	Lock = 25,
	StarEffect = 26,
	SpecialFollow = 27,
	Chocolate = 28,
	Cross = 29,
}

public enum Language
{
	None = 0,
	All,
	English,
	Russian,
	Chinese,
	Latvian,
	Spanish,
	Japanese,
	Korean,
	Dutch,
	French,
	German
};

enum LevelEditorMenu 
{ 
    Help = 0,
    Quit = 1, 
    Create = 2, 
    Load = 3, 
    Edit = 4, 
    Play = 5, 
    Publish = 6
};

enum LevelEditorMode
{
	Palette = 0,
	Options = 1,
	Special = 2,
	Teleport = 3,
	Tutorial = 4,
	Lives = 5,
	Shift = 6,
	Gates = 7
};

public enum LevelKind
{
	None,
	Campaign
}

public enum LoseConditionForLevelArrange
{
    None = 0,
    Moves = 1,
    Time = 2
}

public enum LostCondition
{
	TimeOut,
	MovesOut,
	ManualLost,
	NoPossibleMoves,
	Bomb
}

public enum DaldeRioPaymentSystem
{
	Paypal, Xsolla
}

public enum MapScrollType
{
	None = 0,
	Horizontal = 1,
	Vertical = 2,
	Both = 3,
	BothVertical = 4
}

public enum MonsterKind
{
	None = 0,
	Apprentice = 100,
	Journeyman = 101,
	Artisan = 102,
	GrandMaster = 103
}

public enum MultiplayerKind
{
	None        = 0,
	Skirmish    = 1, 
    Deathmatch  = 2, 
    Cooperative = 3, 
    QuickPlay   = 4,
	DuelHuman   = 5,
	DuelNature  = 6,
}

public enum MusicTrackKind
{
	None        = 0,
	MainMenu    = 1,
	InGame      = 2,
	FinalScreen = 3,
	Map         = 4,
	Starring    = 5
}

public enum PartnerKind
{
	None        = 0,
	Cheats      = 1,
	Dalderio    = 2,
	Inbox       = 3,
	Facebook    = 4,
	Soomla      = 5,
	Ok          = 6,  
	Vk          = 7,
	Kongregate  = 8,
	Moimir      = 9,
	Samsung     = 10,
	Nopay       = 11,
	Fog         = 12,
	NotDoppler  = 13,
	DalderioStandalone = 14,
	SoditaMobile = 15,
	WildTangent = 16,
	OkAndroid = 17,
	Unknown = 18,
	UC = 19,
	NetDragon = 20,
	WeChat = 21,
	PlaystoreAndroid = 22,
	Amazon = 23,
	Draugiem = 24,
	AppStoreiOS = 25,
	MiniJ = 26,
	ToomkyGames = 27,
	GooglePlus = 28,
	WindowsPhone = 29,
	Xiaomi = 30
}

public enum PopupKind
{
	None = 0,
	Rate = 1,
	PaymentError = 2,
	PaymentWindow = 3
}

/// <summary>
/// Values run without gaps from 0 to 46, grouped by store and currency; RubySetup.UseFastPurchase
/// hands out premium_account.
/// </summary>
public enum PurchaseKind
{
	None                    = 0,
	purchase_rubies         = 1,
	premium_account         = 2,
	no_ads                  = 3,
	purchase_100_rubies 	= 4,
	purchase_250_rubies 	= 5,
	purchase_750_rubies 	= 6,
	purchase_2000_rubies 	= 7,
	purchase_1_rubies     = 8,
	purchase_15_rubies    = 9,
	purchase_30_rubies    = 10,
	purchase_55_rubies    = 11,
	purchase_120_rubies   = 12,
	purchase_260_rubies   = 13,
	purchase_700_rubies   = 14,
	purchase_1500_rubies  = 15,

	purchase_25_rubies_playstore    = 16,
	purchase_55_rubies_playstore    = 17,
	purchase_120_rubies_playstore   = 18,
	purchase_260_rubies_playstore   = 19,
	purchase_700_rubies_playstore   = 20,
	purchase_1500_rubies_playstore  = 21,
	purchase_4000_rubies_playstore  = 22,

	purchase_25_rubies_appstore     = 23,
	purchase_55_rubies_appstore     = 24,
	purchase_120_rubies_appstore    = 25,
	purchase_260_rubies_appstore    = 26,
	purchase_700_rubies_appstore    = 27,
	purchase_1500_rubies_appstore   = 28,
	purchase_4000_rubies_appstore   = 29,

	purchase_25_rubies  = 30,
	purchase_350_rubies = 31,
	purchase_4000_rubies = 32,

	purchase_25_rubies_samsung    = 33,
	purchase_55_rubies_samsung    = 34,
	purchase_120_rubies_samsung   = 35,
	purchase_260_rubies_samsung   = 36,
	purchase_700_rubies_samsung   = 37,
	purchase_1500_rubies_samsung  = 38,
	purchase_4000_rubies_samsung  = 39,

	purchase_100_goldbars  = 40,
	purchase_225_goldbars = 41,
	purchase_500_goldbars  = 42,
	purchase_1050_goldbars = 43,
	purchase_2800_goldbars  = 44,
	purchase_6000_goldbars  = 45,
	purchase_24000_goldbars  = 46,
}

public enum Quality
{
	LegacyMobile = 0,
	CommonMobile = 1,
	TopMobile = 2,
	Simple = 3,
	Good = 4,
	Beautiful = 5,
	Fantastic = 6
}

/// <summary>
/// Only None exists, and EnumHelper.RaceMonsterKinds is keyed by this enum and starts empty.
/// </summary>
public enum Race
{
	None = 0,
}

/// <summary>
/// PlayerWealth refers to this enum under the alias WealthType.
/// </summary>
public enum ResourceType
{
	Ruby            = 0,
	Life            = 1,
	PremiumAccount  = 2,
	Gift            = 3,
	Star            = 4,
	Gold            = 5,
	Friends         = 6
}
