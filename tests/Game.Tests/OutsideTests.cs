/*
 * Checks MovableObject and OnlineCharacterSpineAvatarController, which move and animate through
 * iTween and Spine, by stepping the game clock and reading positions and the animations that
 * started.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Tests that run through the stand-ins of outside code (iTween, Spine).</summary>
public class OutsideTests : GameTest
{
    [Fact]
    public void MovingArcherWalksToItsFirstPointThenPatrolsBackAndForth()
    {
        // The two points are at x 100 and 300. At speed 100 the archer, starting at 0, reaches 100
        // after 1 s and 300 after 3 s, then ping-pongs.
        var points = new GameObject("StickmanMovePoint").transform;
        new GameObject("a").transform.SetParent(points, false);
        new GameObject("b").transform.SetParent(points, false);
        points.GetChild(0).position = new Vector3(100, 0, 0);
        points.GetChild(1).position = new Vector3(300, 0, 0);
        var archer = Make<MovableObject>("Archer");
        archer.speed = 100;
        archer.loopType = iTween.LoopType.pingPong;
        archer.points = points;

        // At 0.5 s it is near 50, at 2 s near 200, at 3.5 s back near 250, and at 4.5 s near 150.
        // The ranges allow for frame steps.
        Host.StepSeconds(0.5f);
        Assert.InRange(archer.transform.position.x, 47, 53);
        Host.StepSeconds(1.5f);
        Assert.InRange(archer.transform.position.x, 195, 201);
        Host.StepSeconds(1.5f);
        Assert.InRange(archer.transform.position.x, 249, 256);
        Host.StepSeconds(1f);
        Assert.InRange(archer.transform.position.x, 149, 156);

        // After stopMove and one step, the position stays put for another second.
        archer.stopMove();
        Host.Step();
        var stopped = archer.transform.position;
        Host.StepSeconds(1f);
        Assert.Equal(stopped, archer.transform.position);
    }

    [Fact]
    public void OnlineAvatarIdlesAndPlaysItsSkillAfterARandomWait()
    {
        var avatar = Make<OnlineCharacterSpineAvatarController>("Avatar");
        avatar.SkeletonGraphic = avatar.gameObject.AddComponent<SkeletonGraphic>();
        var started = new List<string>();
        avatar.SkeletonGraphic.AnimationState.Start += e => started.Add(e.Animation.Name);

        // Within 1.9 s only the idle has started. By 7.1 s the skill has played once and the idle
        // has started again.
        Host.StepSeconds(1.9f);
        Assert.Equal(new[] { "iddle" }, started);
        Host.StepSeconds(5.2f);
        Assert.Equal(new[] { "iddle", "skill", "iddle" }, started.GetRange(0, 3));
    }
}
