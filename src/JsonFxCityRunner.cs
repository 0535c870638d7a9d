using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saves and loads the game data as JSON in the player prefs. With nothing saved yet it gives and
/// saves the first launch's data.
/// </summary>
public class JsonFxCityRunner
{
	private const string DATA_KEY = "CityRunnerData";

	public CityRunnerDataTemplate ReadJsonData()
	{
		if (!PlayerPrefs.HasKey(DATA_KEY))
		{
			CityRunnerDataTemplate template = FirstLaunchData();
			WriteJsonData(template);
			return template;
		}
		return JsonSerializer.Deserialize<CityRunnerDataTemplate>(PlayerPrefs.GetString(DATA_KEY));
	}

	public void WriteJsonData(CityRunnerDataTemplate template)
	{
		PlayerPrefs.SetString(DATA_KEY, JsonSerializer.Serialize(template));
	}

	//GBL's initial values; each upgrade starts at 1000 coins.
	private CityRunnerDataTemplate FirstLaunchData()
	{
		CityRunnerDataTemplate template = new CityRunnerDataTemplate();
		template.CurrentAvatar = "MainThief";
		template.MagnetPowerUpTime = 10;
		template.BoostPowerUpTime = 10;
		template.InvisiblePowerUpTime = 10;
		template.DoubleCoinsPowerUpTime = 10;
		template.GoldenBootsPowerUpTime = 10;
		template.JetpackPowerUpTime = 15;
		template.ShieldOffValue = 0;
		template.ScoreMultiplier = 1;
		template.PickupSpawnDistance = 800;
		template.BoostUpgradeValue = 1000;
		template.MagnetUpgradeValue = 1000;
		template.InvisibleUpgradeValue = 1000;
		template.DoubleCoinsUpgradeValue = 1000;
		template.PickupSpawnUpgradeValue = 1000;
		template.GoldenBootsUpgradeValue = 1000;
		template.ScoreMultiplierUpgradeValue = 1000;
		template.JetpackUpgradeValue = 1000;
		template.MusicValue = true;
		template.SoundValue = true;
		template.IsTutorialOn = true;
		return template;
	}
}
