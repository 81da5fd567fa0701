/*
 * Drives the tween helpers, the hint hand and the DragonBones animation player through simulated
 * time, then checks their positions, what they play and which events fire. Each test builds its
 * objects with Make and Add and advances the clock with Run, sometimes sampling state on every
 * step through a callback. All the hint-hand tests use the Hand builder, which wires every part
 * the hand needs before any of its methods is called.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using zalredor;

public class HelperTests : GameTest
{
    [Fact]
    public void MoversReachTheirTargetsInTimeAndSayTheyAreDone()
    {
        // All three tweens sit on one object and start by themselves, so position, scale and
        // rotation run at once; each finished event bumps one shared counter.
        IMoveTo move = Make<IMoveTo>();
        move.targetPosition = new Vector2(4, 2);
        move.time = 1;
        move.playOnStart = true;
        IScaleTo scale = Add<IScaleTo>(move);
        scale.m_TargetScale = new Vector2(2, 3);
        scale.m_Time = 1;
        scale.m_PlayOnStart = true;
        IRotateTo rotate = Add<IRotateTo>(move);
        rotate.rotationAngle = 90;
        rotate.time = 1;
        rotate.playOnStart = true;
        int finished = 0;
        move.onMoveFinished.AddListener(() => finished++);
        scale.onScaleFinished.AddListener(() => finished++);
        rotate.onRotateFinished.AddListener(() => finished++);

        Run(0.5f);
        // Half way through a one-second move from the origin to x = 4, the object is expected near
        // x = 2, and all three tweens must still report running.
        Assert.Equal(2f, move.transform.position.x, 0.1f);
        Assert.True(move.IsMoving && scale.IsScaling && rotate.IsRotating);
        // 0.5 + 0.56 = 1.06 s, just past the one-second duration, so each of the three events has
        // fired once, giving a count of 3.
        Run(0.56f);
        Assert.Equal(3, finished);
        At(new Vector2(4, 2), move);
        // Only x and y of the scale are set; z is expected to stay 1.
        Assert.True(new Vector3(2, 3, 1) == move.transform.localScale);
        Assert.Equal(90f, move.transform.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void MoveToWorksInLocalSpaceAndANewCallOrStopReplacesTheRunningOne()
    {
        Transform parent = Obj("parent", 10, 0);
        IMoveTo move = Make<IMoveTo>();
        // The parent sits at x = 10, so the local target (1, 0) is checked against world (11, 0).
        move.transform.parent = parent;
        move.MoveTo(new Vector2(1, 0), 1, IMoveTo.Mode.Local);
        Run(1.1f);
        At(new Vector2(11, 0), move);

        move.MoveTo(new Vector2(5, 5), 1, IMoveTo.Mode.World);
        Run(0.2f);
        // This call is issued 0.2 s into the move towards (5, 5) and takes over from it, so the
        // end point is checked against (20, 0).
        move.MoveTo(new Vector2(20, 0), 1, IMoveTo.Mode.World);
        Run(1.1f);
        At(new Vector2(20, 0), move);

        move.MoveTo(new Vector2(0, 0), 1, IMoveTo.Mode.World);
        Run(0.5f);
        // The object is stopped half way on its way from x = 20 to x = 0, so after another second
        // it is expected near x = 10 and not moving.
        move.Stop();
        Run(1);
        Assert.False(move.IsMoving);
        Assert.Equal(10f, move.transform.position.x, 0.5f);
    }

    [Fact]
    public void ParabolicToRisesAboveTheLineAndLandsOnTheTarget()
    {
        IParabolicTo arc = Make<IParabolicTo>();
        bool landed = false;
        arc.onMoveFinished.AddListener(() => landed = true);
        // 1.25 fits a projectile under gravity -10 that is back at height 0 after 1 s: it must
        // leave with a vertical speed of 5, and 5 × 5 / (2 × 10) = 1.25.
        arc.ParabolicTo(new Vector2(4, 0), 1, -10);
        float highest = 0;
        // The callback runs on every step and keeps the greatest y seen over the whole flight.
        Run(1.1f, () => highest = System.Math.Max(highest, arc.transform.position.y));
        Assert.Equal(1.25f, highest, 0.05f);
        Assert.True(landed);
        At(new Vector2(4, 0), arc);
    }

    TipHand Hand()
    {
        // Fills every reference the hint hand uses: the hand object with its animator, an arc
        // mover and a straight mover on the hand's own object, and separate click and trail
        // particle systems.
        TipHand tip = Make<TipHand>();
        tip.hand = Obj("hand").gameObject;
        tip.handAnimator = Add<Animator>(tip.hand.transform);
        tip.parabolicTo = Add<IParabolicTo>(tip);
        tip.moveTo = Add<IMoveTo>(tip);
        tip.effectClick = Add<ParticleSystem>(Obj("click"));
        tip.effectTrail = Add<ParticleSystem>(Obj("trail"));
        return tip;
    }

    [Fact]
    public void HintHandTapsSwipesWithATrailAndRepeats()
    {
        TipHand tip = Hand();
        TipHand second = Hand();
        // After one frame the second hand is expected to be destroyed (Unity's == null also holds
        // for destroyed objects), and GetInstance returns the first hand.
        Run(0.02f);
        Assert.Same(tip, TipHand.GetInstance());
        Assert.True(second == null);

        // A tap hint shows the hand at once, sets the Click animator flag and plays the click
        // effect; the test expects it to be done and hidden by 1.1 s.
        tip.TipClick(new Vector2(1, 1), 0.5f, 2);
        Assert.True(tip.hand.activeSelf && tip.handAnimator.GetBool("Click") && tip.effectClick.isPlaying);
        At(new Vector2(1, 1), tip);
        Run(1.1f);
        Assert.False(tip.IsActing);
        Assert.False(tip.hand.activeSelf);

        tip.TipSlideLine(Vector2.zero, new Vector2(3, 0), 1, 2);
        Run(0.1f);
        Assert.True(tip.hand.activeSelf);
        Run(1.5f);
        Assert.True(tip.IsActing);
        // Trail particles are counted at 1.6 s, while the hint still runs; by 3.2 s the hint has
        // ended and the count is expected near double, so the trail is emitted again on the second
        // pass.
        int trail = tip.effectTrail.particleCount;
        Assert.InRange(trail, 5, 12);
        Run(1.6f);
        Assert.False(tip.IsActing);
        Assert.InRange(tip.effectTrail.particleCount, 2 * trail - 2, 2 * trail + 2);

        // The arc starts from the target object at (2, 0) and heads for (6, 0); it is still acting
        // after 10 s, so this hint does not end by itself.
        tip.TipSlideParabolic(Obj("target", 2, 0).gameObject, new Vector2(6, 0), 1, -10);
        Run(0.1f);
        At(new Vector2(2, 0), tip);
        Run(0.6f);
        Assert.True(tip.transform.position.y > 0.5f);
        Run(10);
        Assert.True(tip.IsActing);

        // A tap hint given during the arc halts the arc mover at once; Stop then ends the hinting.
        tip.TipClick(Obj("button", -1, -1).gameObject);
        Assert.False(tip.parabolicTo.IsMoving);
        At(new Vector2(-1, -1), tip);
        tip.Stop();
        Assert.False(tip.IsActing);
    }

    [Fact]
    public void HintHandFollowsACurveAndEG_TipSwipesWhenItsSceneStarts()
    {
        TipHand tip = Hand();
        List<Vector2> seen = new List<Vector2>();
        // The curve hint is a coroutine the caller starts; sampled on every step, the hand must
        // land exactly on both middle points and end on the last one.
        tip.StartCoroutine(tip.TipSlideCurve(3, Vector2.zero, new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1)));
        Run(4, () => seen.Add(tip.transform.position));
        Assert.Contains(new Vector2(1, 0), seen);
        Assert.Contains(new Vector2(1, 1), seen);
        Assert.Equal(new Vector2(0, 1), seen[seen.Count - 1]);

        EG_Tip hint = Make<EG_Tip>();
        hint.tipHand = tip;
        hint.type = EG_Tip.TipType.Line;
        hint.from = Obj("from", 5, 5);
        hint.to = Obj("to", 8, 5);
        // One frame after the scene object starts, the line hint is running, with the hand checked
        // against its from point (5, 5).
        Run(0.02f);
        At(new Vector2(5, 5), tip);
        Assert.True(tip.IsActing);
    }

    [Fact]
    public void DBAnimationPlaysTimesThenTheNextLooping()
    {
        DBAnimation player = Make<DBAnimation>();
        player.dragonbone = Armature(player, ("first", 0.5f), ("next", 1), ("other", 1));
        // first lasts 0.5 s and plays twice, 1 s in all, so it is still playing at 0.9 s; by 1.1 s
        // next has taken over, and it is still playing 3 s later.
        player.PlayAnimation("first", 2, "next");
        Run(0.9f);
        Assert.True(player.isPlayingAnimation);
        Assert.Equal("first", Animation(player.dragonbone));
        Run(0.2f);
        Assert.False(player.isPlayingAnimation);
        Assert.Equal("next", Animation(player.dragonbone));
        Run(3);
        Assert.True(player.dragonbone.animation.isPlaying);

        // The second request replaces the first before it gets going: other plays once and stops,
        // and next never follows.
        player.PlayAnimation("first", 1, "next");
        player.PlayAnimation("other", 1);
        Run(1.1f);
        Assert.Equal("other", Animation(player.dragonbone));
        Assert.False(player.dragonbone.animation.isPlaying);
    }
}
