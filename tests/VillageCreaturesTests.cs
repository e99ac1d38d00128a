/*
 * Checks the village's creatures and small behaviours by driving the host as the game would:
 * running frames, moving the player, sending messages, pressing buttons and feeding mouse axes.
 * Each test then reads transforms, animator parameters and states, audio source names or material
 * offsets. AssertQuadrantPoint checks that a wander target lies 6 to 12 units away on both the x
 * and z axes, and Music lists the names of the audio sources under the village.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The village's creatures and small behaviours, each driven through the start as the game drives it.
/// </summary>
public class VillageCreaturesTests : VillagePlay
{
    [Fact]
    public void HareWandersBetweenItsIdlePoints()
    {
        var hare = Host.Find("World/Hare").transform;
        Vector3 home = hare.position;
        // After 400 frames the hare has reached an idle point, and after 600 more it is still
        // standing there.
        Run("frames 400");
        Vector3 point = hare.position;
        AssertQuadrantPoint(home, point);
        Run("frames 600");
        Assert.Equal(point, hare.position);

        // The player comes within 8: the hare walks again at once, its animator driven by its speed.
        Run($"move Village/Player {point.x + 3} 0 {point.z}");
        Run("frames 10");
        // The player is moved away again before the hare's position is checked; the hare keeps
        // walking.
        Run("move Village/Player 0 0 0");
        Assert.NotEqual(point, hare.position);
        // Compared to three decimal places.
        Assert.Equal(3.5f, hare.GetComponent<Animator>().GetFloat("MoveSpeed"), 3);

        // Hurt, its animator leaves "Move" and it stands; reset, it walks on and picks its next point around where it stood.
        Run("send World/Hare GetDamageReact");
        // While hurt, the hare holds its position for 60 frames.
        Vector3 stood = hare.position;
        Run("frames 60");
        Assert.Equal(stood, hare.position);
        Run("send World/Hare ResetFightAI");
        // The 1800 frames give the hare time to reach its next point, which is measured from where
        // it stood when hurt, not from home.
        Run("frames 1800");
        AssertQuadrantPoint(stood, hare.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NonCombatFieldHidesTheWeaponAndPlaysTheVillageMusic()
    {
        var weapon = Host.Find("Village/Player/Weapon");
        // At x = -30 the player is in the non-combat field, so the weapon hides and either the
        // story or the village music plays.
        Run("move Village/Player -30 0 0");
        Assert.False(weapon.activeSelf);
        Assert.Matches(@"^(Story|Village) BGM\(Clone\)$", Music());
        Run("move Village/Player 0 0 0");
        Assert.True(weapon.activeSelf);
        // The names are joined with commas, so this exact match also means only the fight music
        // source is present.
        Assert.Equal("Fight BGM(Clone)", Music());
    }

    [Fact]
    public void BoxAttackAreaFindsWorldCreaturesOfTheOtherCamp()
    {
        var jaws = Host.Find("World/Wolf/Jaws").GetComponent<BoxAttackArea>();
        var weapon = Host.Find("Village/Player/Weapon").GetComponent<BoxAttackArea>();
        // The wolf's jaws reach nothing while the player stands at the origin; at z = -28 the
        // player is in range.
        Assert.False(jaws.AreaDamage(10, true));
        Run("move Village/Player 0 0 -28");
        Assert.True(jaws.AreaDamage(10, true));
        // The wolf is on the enemy layer, under the player's weapon, but is no WorldCreature.
        Run("move Village/Player 0 0 -32");
        Assert.False(weapon.AreaDamage(10, true));

        // Init registers the player with CombatCharacterManager; the private creatures list is
        // read by reflection to show that it holds the player alone.
        Run("send Village/Player Init");
        var creatures = (List<WorldCreature>)typeof(CombatCharacterManager).GetField("creatures", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CombatCharacterManager.Instance);
        Assert.Equal(new WorldCreature[] { Host.Find("Village/Player").GetComponent<PlayerCreature>() }, creatures);
    }

    [Fact]
    public void CameraFollowsThePlayerSmoothly()
    {
        var camera = Host.Find("Main Camera").transform;
        Run("move Village/Player 12 0 30");
        // Straight after the move the camera has not moved yet; after 180 frames it is over the
        // player, still at height 200.
        Assert.True(Vector3.Distance(new Vector3(1, 200, 2.5f), camera.position) < 0.001f);
        Run("frames 180");
        Assert.True(Vector3.Distance(new Vector3(12, 200, 30), camera.position) < 0.01f);
    }

    [Fact]
    public void MouseLookTurnsTheViewAndTheBody()
    {
        // The mouse-look code locks the cursor from the start.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var head = Host.Find("Village/Player/Head").transform;
        Run("axis Mouse Y 120");
        // A large upward input is clamped so the head looks straight up (forward.y = 1); the -30
        // then leaves it at 40 degrees up.
        Assert.Equal(1f, head.forward.y, 4);
        Run("axis Mouse Y -30");
        // Each axis is set back to 0 so that the turning stops before the angle is read.
        Run("axis Mouse Y 0");
        Assert.Equal((float)Math.Sin(40 * Math.PI / 180), head.forward.y, 4);
        Run("axis Mouse X 6");
        Run("axis Mouse X 0");
        // Mouse X 6 turns the whole player body, not only the head, to 10 degrees of yaw.
        Assert.Equal(10f, Host.Find("Village/Player").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void PlayerAnimatorTakesSpeedsAndAttackButtons()
    {
        var player = Host.Find("Village/Player");
        var animator = player.GetComponent<Animator>();
        player.GetComponent<PlayerCreature>().moveSpeedMultiplier = 1.5f;
        // The speed multiplier reaches the animator only on the next frame.
        Run("frames 1");
        Assert.Equal(1.5f, animator.GetFloat("MoveSpeedMultiplier"));
        Assert.Equal(1f, animator.GetFloat("CommonAttackSpeed"));

        // The Burst button goes straight into the Burst animator state.
        Run("button Burst");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Burst"));
    }

    [Fact]
    public void AnimatorsPlayHoldAndScroll()
    {
        Run("click World/Showcase Canvas/Attack_1");
        Assert.True(Host.Find("World/Showcase").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack_1"));

        Run("frames 60");
        var statue = Host.Find("World/Statue").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Assert.True(statue.IsName("Defense"));
        // The statue holds Defense at half its clip rather than playing it through.
        Assert.Equal(0.5f, statue.normalizedTime);

        var material = Host.Find("World/Waterfall").GetComponent<MeshRenderer>().material;
        float before = material.GetTextureOffset("_MainTex").y;        // scrollY: the water falls
        Run("frames 120");
        // 120 frames scroll the water's texture down by one whole offset, and x never moves.
        Assert.Equal(before + 1f, material.GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(0f, material.GetTextureOffset("_MainTex").x);
    }

    private static void AssertQuadrantPoint(Vector3 from, Vector3 point)
    {
        Assert.InRange(Math.Abs(point.x - from.x), 6f, 12f);
        Assert.InRange(Math.Abs(point.z - from.z), 6f, 12f);
    }

    private static string Music() => string.Join(",", Host.Find("Village").GetComponentsInChildren<AudioSource>().Select(a => a.name));

}
