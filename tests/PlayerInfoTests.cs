/*
 * Round-trips a filled profile through Serialize and Deserialize, checking loadouts, owned weapons
 * and each stat. It expects cut-off markup to throw rather than return a partial profile.
 */
using System.Collections.Generic;
using Xunit;

public class PlayerInfoTests
{
	[Fact]
	public void ProfileComesBackTheSameAndMalformedTextThrows()
	{
		var info = new PlayerInfo { rank = 4, money = 1250, diamonds = 30, xp = 2000, kills = 12, deaths = 3, wins = 2, loses = 1 };
		info.loadouts = new List<Loadout> { new Loadout { weaponNumbers = new List<int> { 3, 9 } } };
		info.haveWeapons = new List<bool> { false, true, false, true };

		PlayerInfo back = PlayerInfo.Deserialize(info.Serialize());

		Assert.Equal(new List<int> { 3, 9 }, back.loadouts[0].weaponNumbers);
		Assert.Equal(info.haveWeapons, back.haveWeapons);
		Assert.Equal((4, 1250, 30, 2000, 12, 3, 2, 1), (back.rank, back.money, back.diamonds, back.xp, back.kills, back.deaths, back.wins, back.loses));
		// ThrowsAny passes for any exception type.
		Assert.ThrowsAny<System.Exception>(() => PlayerInfo.Deserialize("<PlayerInfo><rank>"));
	}
}
