// Support for the tests that run the game's code in this process. They share its static state
// (EventManager.Instance, UnityEngine.Random, the resources, RunData), so they form one collection
// that runs alone; the tests that run the start as a process (GameProcess) run side by side. Also
// a stand-in creature for the run's rules: a movement that records its deaths, the controller
// that drives it, and a body whose hit box reports to the default collision policy.
using System.Collections.Generic;
using MixyCreeps;
using UnityEngine;
using Xunit;

[CollectionDefinition(Name, DisableParallelization = true)]
public class GameState : ICollectionFixture<CreatureDatabaseFixture>
{
    public const string Name = "game state";
}

public class TestMovement : CreatureMovement
{
    public readonly List<CauseType> Deaths = new List<CauseType>();

    private void Awake()
    {
        targetToFollow = transform;
    }

    public override void Die(CauseOfEndLevel cause)
    {
        Deaths.Add(cause.CauseType);
    }

    /// <summary>A creature's body of the given side at the position, without gravity.</summary>
    public static TestMovement Creature(Vector2 position, float side = 1)
    {
        var body = new GameObject("Creature");
        body.transform.position = position;
        body.AddComponent<Rigidbody2D>().gravityScale = 0;
        var collider = body.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(side, side);
        var policy = body.AddComponent<CreatureCollisionPolicy>();
        var movement = body.AddComponent<TestMovement>();
        policy.Init(movement);
        body.AddComponent<CreatureHitBox>().Init(collider, policy);
        return movement;
    }
}

/// <summary>Wires its movement as a creature prefab would.</summary>
public class TestController : CreatureController
{
    protected override void Awake()
    {
        movement = GetComponentInChildren<CreatureMovement>();
        base.Awake();
    }

    /// <summary>A controller with a movement on its child Body at the position.</summary>
    public static TestController Creature(Vector3 position)
    {
        var controller = new GameObject("Creature").AddComponent<TestController>();
        var body = new GameObject("Body");
        body.transform.SetParent(controller.transform);
        body.transform.position = position;
        body.AddComponent<TestMovement>();
        return controller;
    }
}
