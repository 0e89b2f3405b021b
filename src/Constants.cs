using UnityEngine;

/// <summary>
/// Various constants defined in the game
/// </summary>
public class Constants
{
	/// <summary>
	/// How much SC you start the game with
	/// </summary>
	public const int StartSCAmount = 200;

	/// <summary>
	/// The time until the <see cref="GameManager.OnReviveSC"/> event will be invoked and the player revived
	/// </summary>
	public const float ReviveTime = 5f;

	/// <summary>
	/// How much it costs to unlock a new character
	/// </summary>
	public const int CharacterSCPrice = 200;

	/// <summary>
	/// The SC value of a single missions star
	/// </summary>
	public const int SingleStarSCValue = 25;

	/// <summary>
	/// How much SC you get from watching a <see cref="RewardedAdType.MiddleRunAd"/> </summary>
	public const int SCRewardedAd = 50;

	/// <summary>
	/// How much SC you get from watching a <see cref="RewardedAdType.LevelEndRunAd"/> </summary>
	public const int SCRewardedAdLevelEnd = 150;

	/// <summary>
	/// Ask to rate app if the player plays a level X times
	/// </summary>
	public const int ShowRateAppAfterLevelPlays = 40;

	/// <summary>
	/// Indexed per revive, with three entries; an index of 3 or more is out of range.
	/// </summary>
	public static int[] ReviveSCPrices = { 10, 20, 30 };
}
