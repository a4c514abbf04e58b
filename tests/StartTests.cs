using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartBuildsTheFirstScene()
	{
		Play.Start();
		GameObject manager = GameObject.Find("Manager");
		Assert.NotNull(manager.GetComponent<UIMidlt>());
		Assert.NotNull(manager.GetComponent<PurchaseController>());
		Assert.NotNull(GameObject.Find("Audios/Background"));
		Assert.NotNull(GameObject.Find("homeUI(Clone)"));
		Profile profile = manager.GetComponent<Profile>();
		Assert.Equal(1, profile.levelProgress[0][0]);
		Assert.Equal(0, profile.levelProgress[0][1]);
		Assert.Equal(0, profile.goldenRabbit);
		Assert.True(profile.bgmusicflag);
	}
}
