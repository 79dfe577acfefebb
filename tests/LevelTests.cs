/*
 * xUnit tests that play the level through Host.Run lines against the host's block at z 40, bar at
 * z 120 and end at z 3000, checking the player, camera, labels and swipe flags. Every test starts
 * from Begin, which reloads scene 0 and routes Console output to a fresh writer. The helper
 * properties look scripts up on each use, since a scene load replaces every object.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the stand-in's shared state.
public class LevelTests
{
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static Vector3 Player => Find<playerMovement>().transform.position;
    static Animator Anim => Find<playerMovement>().GetComponent<Animator>();
    static float Height => Find<playerMovement>().GetComponent<CapsuleCollider>().height;
    static bool Dead => Find<playerCollition>().isDead;

    // Loads the level afresh and runs the lines; returns what Debug.Log wrote.
    static StringWriter Begin(params string[] lines)
    {
        var log = new StringWriter();
        Console.SetOut(log);
        Host.Begin();
        Run(lines);
        return log;
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    static int Count(StringWriter log, string line) => log.ToString().Split('\n').Count(l => l == line);

    // Steers round the block (x 1.12) and runs on to z 112, just short of the bar.
    static readonly string[] PastTheBlock = { "d", "6", "a", "25" };
    static readonly string[] PastTheBar = PastTheBlock.Append("5 s").ToArray();

    [Fact]
    public void PlayerRunsForward()
    {
        Begin("10");
        Assert.Equal(11, Player.z, 2);
        Assert.Equal(0, Player.y, 2);
    }

    [Fact]
    public void KeysAndOuterQuarterOfMouseSteer()
    {
        // With the stub's 1920-pixel screen the outer quarters lie below x 480 and above 1440, so
        // 1800 and 100 must steer and 960 must not.
        foreach (var (line, sign) in new[] { ("d", 1), ("a", -1), ("mouse:1800,500", 1), ("mouse:100,500", -1), ("mouse:960,500", 0) })
        {
            Begin(line, "5");
            Assert.Equal(sign, Math.Sign(Player.x));
        }
    }

    [Fact]
    public void JumpsOnlyWhenGroundedAndLands()
    {
        Begin(PastTheBar);
        Run("w");
        float speed = Find<Rigidbody>().velocity.y;
        Assert.True(Anim.GetBool("isJump"));
        // A second w while airborne must not add upward speed: gravity alone lowers it 0.1962 per
        // frame.
        Run("w");
        Assert.True(Find<Rigidbody>().velocity.y < speed);
        Run("70");
        Assert.Equal(0, Player.y);
        Assert.False(Anim.GetBool("isJump") || Dead);
    }

    [Fact]
    public void SlideShortensTheCapsuleAndPassesUnderTheBar()
    {
        Begin(PastTheBar);
        Assert.True(Anim.GetBool("isSlide") && !Dead && Player.z > 120);
        Run("69");
        Assert.Equal(0.45f, Height);
        Run("1");
        Assert.Equal(1.5f, Height);
        // Without the slide the standing capsule meets the bar and is held at z 120.
        Begin(PastTheBlock);
        Run("5");
        Assert.True(Dead);
        Assert.Equal(120, Player.z);
    }

    [Fact]
    public void TouchDragOverFivePercentOfTheScreenJumpsOrSlides()
    {
        // Drags of 60 pixels, from 500 to 560 or 440, pass 5% of the 1080-pixel height (54); 50
        // pixels, to 450, does neither.
        foreach (var (y, jump, slide) in new[] { (560, true, false), (440, false, true), (450, false, false) })
        {
            Begin("touch:began:960,500", $"touch:ended:960,{y}", "");
            Assert.Equal(jump, Anim.GetBool("isJump") && Player.y > 0);
            Assert.Equal(slide, Anim.GetBool("isSlide"));
            Assert.Equal(slide ? 0.45f : 1.5f, Height);
        }
        // With fixed steps off, the swipe frames run no FixedUpdate or physics; the jump must
        // still start at the next fixed step.
        Engine.fixedStep = false;
        Begin("touch:began:960,500", "touch:ended:960,560");
        Engine.fixedStep = true;
        Run("");
        Assert.True(Player.y > 0);
    }

    [Fact]
    public void HittingTheBlockKillsThePlayerAndRestartsAfterTheDelay()
    {
        var log = Begin("20");
        var movement = Find<playerMovement>();
        Assert.True(Anim.GetBool("isDead") && Dead && !movement.enabled);
        Assert.Equal(40, Player.z);
        // The block is hit in frame 20 at time 0.40, so Restart falls due at 1.40, frame 70: one
        // frame short the same scripts live, one more and they are rebuilt.
        Run("49");
        Assert.Same(movement, Find<playerMovement>());
        Run("1");
        Assert.NotSame(movement, Find<playerMovement>());
        Assert.Equal(1, Count(log, "Game over"));
    }

    [Fact]
    public void FallingOffTheRoadEndsTheRunOnce()
    {
        var log = Begin("3 d", "40");
        var movement = Find<playerMovement>();
        Assert.True(Player.y < -0.5f);
        Assert.Equal(1, Count(log, "Game over"));
        Run("50");
        Assert.NotSame(movement, Find<playerMovement>());
    }

    [Fact]
    public void TheEndLeadsToCreditsWhereClickQuits()
    {
        var log = Begin(PastTheBar);
        // The run reaches z 3000 and goes to scene 1; with no player there, Run's report ends with
        // the scene number.
        Run("140");
        Assert.Equal(1, Count(log, "Level complete"));
        Assert.EndsWith("scene 1", Host.Run(""));
        Assert.False(Engine.quit);
        Run("click");
        Assert.True(Engine.quit);
        Begin("escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CameraGlidesToTheOffsetInAboutTwoSeconds()
    {
        Begin("d");
        var cam = Find<followPlayer>().transform;
        Assert.Equal(7, (cam.position - Player).y, 2);
        Assert.Equal(0, (cam.position - Player).z, 2);
        // Begin's frame plus these 98 make 99 frames, still above the offset; 3 more reach (0, 2,
        // -5), about two seconds at 0.02 per frame.
        Run("6", "a", "25", "5 s", "61");
        Assert.True((cam.position - Player).y > 2.01f);
        Run("3");
        Assert.Equal(2, (cam.position - Player).y, 2);
        Assert.Equal(-5, (cam.position - Player).z, 2);
    }

    [Fact]
    public void LabelsShowTheLevelAndTheDistanceRun()
    {
        Begin("10");
        Assert.Equal("level: ", Find<levels>().scoreText.text);
        Assert.Equal("11", Find<Score>().scoreText.text);
    }

    [Fact]
    public void MouseDragOver125PixelsSwipesForOneFrame()
    {
        // The first mouse line is a press, since Begin cleared lastMouse.
        Begin("mouse:960,500");
        var swipe = Find<Swipe>();
        Assert.True(swipe.Tap);
        Run("mouse:960,700");
        Assert.True(swipe.SwipeUp);
        Run("mouse:960,700");
        Assert.False(swipe.SwipeUp);
        // The empty line releases the button; the next press drags 200 pixels down, and the last
        // pair only 100, short of 125.
        Run("", "mouse:960,500", "mouse:960,300");
        Assert.True(swipe.SwipeDown);
        Run("", "mouse:960,500", "mouse:960,600");
        Assert.False(swipe.SwipeUp || swipe.SwipeDown);
    }
}
