/*
 * Checks the player scripts: Movementv2 running, jumping, falling and respawning; the Movement
 * controller's ground test, flipping and landing event; and InventoryController picking up,
 * swapping, carrying and throwing words. It also checks that words out of bounds return to their
 * start. Each test builds its objects, mostly through Prototype, then drives them with
 * Engine.Frame and held keys. Velocities and positions are checked against numbers worked out from
 * the set speeds and forces and the fixed 0.02 s step. Frames, Touch and Exit come from SceneTest.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PlayerTests : SceneTest
{
    [Theory]
    [InlineData(KeyCode.D, 1f)]
    [InlineData(KeyCode.A, -1f)]
    public void RunsUpToTheMaximumSpeedAndStopsWithoutOvershoot(KeyCode key, float direction)
    {
        Prototype scene = new Prototype(5f);
        Movementv2 movement = scene.player1.GetComponent<Movementv2>();
        // A rate that does not divide the maximum speed, so an overshoot would show.
        movement.m_TimeToZero = 0.15f;
        // Twenty frames of 0.02 s make 0.4 s, twice the 0.2 s time to maximum speed, so the speed
        // has to sit exactly at m_MaxSpeed.
        Frames(20, key);
        Assert.Equal(direction * movement.m_MaxSpeed, movement.animator.GetFloat("XSpeed"));
        Assert.Equal(direction > 0f, movement.animator.GetBool("isFacingRight"));
        float x = scene.player1.transform.position.x;
        Engine.Frame(key);
        // At full speed one frame moves 10 × 0.02 = 0.2 units, compared to four decimals.
        Assert.Equal(x + direction * movement.m_MaxSpeed * Time.deltaTime, scene.player1.transform.position.x, 4);

        // Ten released frames make 0.2 s, longer than the 0.15 s stop time. The speed must never
        // cross zero on the way and must end at exactly 0.
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame();
            Assert.True(direction * movement.animator.GetFloat("XSpeed") >= 0f);
        }
        Assert.Equal(0f, movement.animator.GetFloat("XSpeed"));
    }

    [Fact]
    public void JumpsOnlyFromTheGroundAndFallsFaster()
    {
        Prototype scene = new Prototype(5f);
        Movementv2 movement = scene.player1.GetComponent<Movementv2>();
        Rigidbody body = scene.player1.GetComponent<Rigidbody>();
        // AddForce adds force × fixedDeltaTime on a mass of 1, so the jump gives 300 × 0.02 = 6
        // upward.
        float jump = movement.m_JumpForce * Time.fixedDeltaTime;
        Engine.Frame(KeyCode.W);
        Assert.Equal(jump, body.velocity.y, 4);
        Assert.True(movement.jumpSound.isPlaying);

        // Rising with the key released gives the low jump; a second press in the air does nothing.
        Engine.Frame();
        // 6 + (-9.81) × (2 - 1) × 0.02 = 5.8038, the rise with the jump key released.
        float low = jump + Physics.gravity.y * (movement.m_LowMultiplier - 1) * Time.deltaTime;
        Assert.Equal(low, body.velocity.y, 4);
        Engine.Frame(KeyCode.W);
        Assert.Equal(low, body.velocity.y, 4);

        // A contact from below gives the ground back.
        Collision floor = new Collision(new GameObject("Floor"), Vector3.up);
        scene.player1.SendMessage("OnCollisionEnter", floor);
        // The velocity is zeroed so that the next jump is measured from rest.
        body.velocity = Vector3.zero;
        Engine.Frame();
        Assert.True(movement.animator.GetBool("isGrounded"));
        Engine.Frame(KeyCode.W);
        Assert.Equal(jump, body.velocity.y, 4);

        body.velocity = new Vector3(0f, -1f, 0f);
        Engine.Frame();
        // Falling uses the fall multiplier: -1 + (-9.81) × (2.5 - 1) × 0.02 = -1.2943.
        Assert.Equal(-1f + Physics.gravity.y * (movement.m_FallMultiplier - 1) * Time.deltaTime, body.velocity.y, 4);

        // Walking off a ledge leaves the ground too.
        scene.player1.SendMessage("OnCollisionEnter", floor);
        // Entering and then leaving the same floor must leave the player without ground, so W does
        // nothing.
        scene.player1.SendMessage("OnCollisionExit", floor);
        body.velocity = Vector3.zero;
        Engine.Frame(KeyCode.W);
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void APlayerBelowTheLevelDropsItsWordAndRespawns()
    {
        Prototype scene = new Prototype(5f);
        Engine.Frame();
        Vector3 start = scene.player1.transform.position;
        Touch(scene.player1, scene.goodWord);
        // y = -21 counts as below the level; the player must come back to its start without the
        // word.
        scene.player1.transform.position = new Vector3(2f, -21f, 0f);
        Engine.Frame();
        Assert.Equal(start, scene.player1.transform.position);
        Assert.False(scene.player1.GetComponent<InventoryController>().HasCurrentWord());
        Assert.True(scene.player1.GetComponent<Movementv2>().respawnSound.isPlaying);
    }

    [Fact]
    public void TheOtherControllerLandsRunsFlipsAndJumpsOnlyWhenGrounded()
    {
        GameObject ground = new GameObject("Ground");
        // The ground box spans y -0.5 to 0.5. The check point, 0.5 below a player at y 1.1, sits
        // at y 0.6, which is 0.1 above the box.
        ground.transform.localScale = new Vector3(20f, 1f, 1f);
        ground.AddComponent<Collider>();
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0f, 1.1f, 0f);
        Rigidbody body = player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        Movement movement = player.AddComponent<Movement>();
        movement.m_GroundCheck = new GameObject("Ground check").transform;
        movement.m_GroundCheck.parent = player.transform;
        movement.m_GroundCheck.localPosition = new Vector3(0f, -0.5f, 0f);
        // A mask of 1 selects layer 0, the default layer of the ground and of the player alike.
        movement.m_WhatIsGround = 1;
        movement.m_Speed = 1f;
        movement.m_JumpForce = 400f;
        movement.m_LeftKey = KeyCode.A;
        movement.m_RightKey = KeyCode.D;
        movement.m_JumpKey = KeyCode.W;
        int landings = 0;
        movement.OnLandEvent = new UnityEvent();
        movement.OnLandEvent.AddListener(() => landings++);

        Frames(10, KeyCode.D);
        Assert.Equal(1, landings);
        Assert.Equal(10f, body.velocity.x, 1);
        Assert.Equal(1f, player.transform.localScale.x);
        Engine.Frame(KeyCode.A);
        Assert.Equal(-1f, player.transform.localScale.x);
        Engine.Frame(KeyCode.W);
        // 400 × 0.02 = 8 upward.
        Assert.Equal(movement.m_JumpForce * Time.fixedDeltaTime, body.velocity.y, 4);

        // Off the ground, its own collider does not count: no jump.
        ground.SetActive(false);
        body.velocity = Vector3.zero;
        Engine.Frame();
        Engine.Frame(KeyCode.W);
        Assert.Equal(0f, body.velocity.y);
        ground.SetActive(true);
        Engine.Frame();
        // Turning the ground back on must fire the landing event a second time.
        Assert.Equal(2, landings);
    }

    [Fact]
    public void TouchingAWordPicksItUpAndCarriesIt()
    {
        Prototype scene = new Prototype(5f);
        Engine.Frame();
        InventoryController inventory = scene.player1.GetComponent<InventoryController>();
        Touch(scene.player1, scene.goodWord);
        Assert.Same(scene.goodWord, inventory.m_CurrentWord);
        Assert.Same(scene.player1, scene.goodWord.GetComponent<Word>().GetPlayerHolder());
        // The hold point is 1.5 above the player, so the word must follow it to (1, 3.5, 0).
        scene.player1.transform.position = new Vector3(1f, 2f, 0f);
        Engine.Frame();
        Assert.Equal(inventory.m_WordHoldPosition.transform.position, scene.goodWord.transform.position);
    }

    [Fact]
    public void TouchingAWordWithFullHandsSwapsIt()
    {
        Prototype scene = new Prototype(5f);
        Engine.Frame();
        InventoryController inventory = scene.player1.GetComponent<InventoryController>();
        Touch(scene.player1, scene.goodWord);
        Touch(scene.player1, scene.badWord);
        Assert.Same(scene.badWord, inventory.m_CurrentWord);
        Assert.Null(scene.goodWord.GetComponent<Word>().GetPlayerHolder());
        Assert.Same(scene.player1, scene.badWord.GetComponent<Word>().GetPlayerHolder());
    }

    [Theory]
    [InlineData(KeyCode.D, 250f)]
    [InlineData(KeyCode.A, -250f)]
    public void ThrowingSendsTheWordUpAt60DegreesTowardTheFacing(KeyCode facing, float x)
    {
        Prototype scene = new Prototype(5f);
        // The first frame's key sets the facing that the throw direction follows.
        Engine.Frame(facing);
        InventoryController inventory = scene.player1.GetComponent<InventoryController>();
        Touch(scene.player1, scene.goodWord);
        Engine.Frame(KeyCode.S);
        Vector3 velocity = scene.goodWord.GetComponent<Rigidbody>().velocity;
        // A force of 500 at 60 degrees gives 500 × cos 60 = 250 across and 500 × sin 60 = 433.013
        // up, times 0.02: 5 and 8.66.
        Assert.Equal(x * Time.fixedDeltaTime, velocity.x, 3);
        Assert.Equal(433.013f * Time.fixedDeltaTime, velocity.y, 3);
        Assert.False(inventory.HasCurrentWord());

        // A word picked up after the throw stays in hand when the thrown one locks.
        Touch(scene.player1, scene.badWord);
        Exit(scene, scene.goodWord);
        Assert.Same(scene.badWord, inventory.m_CurrentWord);
    }

    [Theory]
    [InlineData(0f, -21f)]
    [InlineData(-51f, 0f)]
    [InlineData(51f, 0f)]
    public void AWordOutOfBoundsReturnsToItsStart(float x, float y)
    {
        Prototype scene = new Prototype(5f);
        Engine.Frame();
        Vector3 start = scene.goodWord.transform.position;
        // The three cases put the word below the level or far to either side.
        scene.goodWord.transform.position = new Vector3(x, y, 0f);
        Rigidbody body = scene.goodWord.GetComponent<Rigidbody>();
        // A nonzero velocity is set so that its reset to zero can be seen.
        body.velocity = new Vector3(0f, -1f, 0f);
        Engine.Frame();
        Assert.Equal(start, scene.goodWord.transform.position);
        Assert.Equal(Vector3.zero, body.velocity);
    }
}
