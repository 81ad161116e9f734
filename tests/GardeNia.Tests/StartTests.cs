namespace GardeNia.Tests;

public class StartTests
{
    [Fact]
    public void FirstInstance_RunsTheStart_AndNotTheForwardingOfASecondInstance()
    {
        bool first = false, other = false;

        InstanceHandler.Execute("GardeNia.Tests." + Guid.NewGuid(), () => first = true, () => other = true);

        Assert.True(first);
        Assert.False(other);
    }

    [Fact]
    public void AboutLogo_OpensTheAuthorityChooser_OnlyAfterEnoughClicksOnTheAboutPage()
    {
        int clicks = int.Parse(Resources.App_EasterEgg_NumberClick);
        var egg = new EasterEgg();

        for (int i = 0; i < clicks + 2; i++)
            Assert.False(egg.AddClick());

        egg.EnterAbout();
        for (int i = 1; i < clicks; i++)
            Assert.False(egg.AddClick());
        Assert.True(egg.AddClick());

        egg.LeaveAbout();
        egg.EnterAbout();
        Assert.False(egg.AddClick());
    }
}
