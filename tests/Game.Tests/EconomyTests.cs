using System;
using Xunit;

public class EconomyTests : GameTest
{
	[Fact]
	public void PunchCardGivesItsRewardsInTurnOncePerCooldown()
	{
		ObfuscatedFile file = new ObfuscatedFile("punchTest");
		Currency gold = new Currency(file, "gold", 1000, "Gold");
		PunchCard card = new PunchCard(new PunchCardReward[] { new PunchCardReward(gold, 1), new PunchCardReward(gold, 3) }, 3600, file, "punchCard");
		Assert.True(card.rewardAvailable);
		card.ClaimCurrentReward();
		Assert.Equal(1, gold.amount);
		Assert.False(card.rewardAvailable);
		// A second claim within the 3600-second cooldown leaves gold at 1.
		card.ClaimCurrentReward();
		Assert.Equal(1, gold.amount);

		// Moving the stored time back by exactly the cooldown lets a new card on the same file
		// resume at progress 1; its claim pays the second reward of 3, bringing gold to 4, and
		// wraps progress back to 0.
		file.SetDateTime("punchCardTime", DateTime.UtcNow.AddSeconds(-3600));
		card = new PunchCard(new PunchCardReward[] { new PunchCardReward(gold, 1), new PunchCardReward(gold, 3) }, 3600, file, "punchCard");
		Assert.Equal(1, card.progress);
		card.ClaimCurrentReward();
		Assert.Equal(4, gold.amount);
		Assert.Equal(0, card.progress);
	}

	[Fact]
	public void SaveFileIsStoredObfuscatedAndReadsBack()
	{
		ObfuscatedFile file = new ObfuscatedFile("storedTest");
		file.SetInt("energy", 3);
		file.SetBool("reviewBribeUsed", true);
		file.Save();
		string stored = System.IO.File.ReadAllText(System.IO.Path.Combine(_dataDir, "storedTest"));
		// The raw file on disk must contain neither the key name nor the word "True" that was
		// stored under it.
		Assert.DoesNotContain("energy", stored);
		Assert.DoesNotContain("True", stored);

		ObfuscatedFile back = new ObfuscatedFile("storedTest");
		Assert.Equal(3, back.GetInt("energy"));
		Assert.True(back.GetBool("reviewBribeUsed"));
	}
}
