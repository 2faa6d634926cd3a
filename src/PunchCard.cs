/*
 * A reward ladder with a cooldown, saved in a SaveFile under key (the step) and key + "Time" (the
 * last claim, in UTC). ClaimCurrentReward does nothing during the cooldown. Otherwise it gives the
 * current reward, advances the step, stamps the time and saves. With no saved time,
 * DateTime.MinValue makes the first claim available at once.
 */
using System;

public class PunchCard
{
	protected PunchCardReward[] _rewards;
	protected int _cooldownSeconds;
	protected SaveFile _file;
	protected string _key;
	protected DateTime _lastPunch;

	public int progress { get; protected set; }
	public TimeSpan cooldownTimer { get { return TimeSpan.FromSeconds(Math.Max(0, _cooldownSeconds - (DateTime.UtcNow - _lastPunch).TotalSeconds)); } }
	public bool rewardAvailable { get { return (DateTime.UtcNow - _lastPunch).TotalSeconds >= _cooldownSeconds; } }

	public PunchCard(PunchCardReward[] rewards, int cooldownSeconds, SaveFile file, string key)
	{
		_rewards = rewards;
		_cooldownSeconds = cooldownSeconds;
		_file = file;
		_key = key;
		progress = _file.GetInt(_key, 0);
		_lastPunch = _file.GetDateTime(_key + "Time", DateTime.MinValue);
	}

	public void ClaimCurrentReward()
	{
		if (!rewardAvailable)
		{
			return;
		}
		_rewards[progress].Give();
		// Wraps around: with 3 rewards, step 2 goes back to 0.
		progress = (progress + 1) % _rewards.Length;
		_lastPunch = DateTime.UtcNow;
		_file.SetInt(_key, progress);
		_file.SetDateTime(_key + "Time", _lastPunch);
		_file.Save();
	}
}
