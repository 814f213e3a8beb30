using Xunit;
using UnityEngine;

public class SmokeTest
{
    [Fact]
    public void StartOpensMainMenu()
    {
        Play.Start();
        Assert.Equal(0, Host.CurrentScene);
    }
}
