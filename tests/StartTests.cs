using Xunit;

public class StartTests : Play
{
    [Fact]
    public void OpenShopShowsTheFirstRobot()
    {
        Run("tap OpenShop", "screen");

        Assert.Contains("txt_robotName: Rover", Output);
    }
}
