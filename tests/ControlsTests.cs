using UnityEngine;
using Xunit;
using static Play;

public class ControlsTests
{
	[Fact]
	public void TheTowerSelectTakesTowersUpToItsNumberAndConfirmPlays()
	{
		Play.Start();
		com.dlcx.billing.control.Control.paid = true;
		GameObject.Find("Manager").SendMessage("UnlockBattery");
		GameManager gm = Play.Load(0, 0, 0);
		foreach (string tower in new[] {"Eggplant", "Octopus", "Battery", "Sprinkler", "Slime"})
			Click("TowerSelect/" + tower);
		Assert.Equal("Octopus selected", Play.Text("TowerSelect/Octopus"));
		Assert.Equal("Slime", Play.Text("TowerSelect/Slime"));
		Click("TowerSelect/Octopus");
		Click("TowerSelect/Slime");
		Assert.Equal(new[] {"Eggplant", "Slime", "Battery", "Sprinkler"}, gm.GetSelectedTowers());
		Engine.Frames(400);
		Assert.Equal(-1, gm.GetWave());
		Click("TowerSelect/Confirm");
		Assert.False(Shown("Dialogs/TowerSelect"));
		Engine.Frames(301);
		Assert.Equal(0, gm.GetWave());
	}

	[Fact]
	public void NoNextAfterAStagesLastLevel()
	{
		Play.Start();
		Play.Battle(0, 1, 0);
		Until(() => Shown("Dialogs/Victory"));
		Assert.False(Shown("Dialogs/Victory/Next"));
		Assert.True(Shown("Dialogs/Victory/Restart"));
	}
}
