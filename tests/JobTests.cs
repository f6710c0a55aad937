using UnityEngine;
using Xunit;

public class JobTests : Launch
{
    [Fact]
    public void PlayScoresARoadPiece()
    {
        Do("play");
        Assert.Contains("[game] | score: 0 | x 0", Screen);
        while (scene.gm.score == 0) scene.Frames(1);
        Assert.Equal(18, scene.gm.score);
    }
}
