/*
 * Tests of the temple puzzle: a key used near the player opens the puzzle, and a reveal trigger
 * starts a dissolve. Progress is read from the "_DisolveAmount" float on the renderer's shared
 * material.
 */
using UnityEngine;
using Standin;
using Xunit;

public class TempleTests : Scene
{
    [Fact]
    public void KeyUsedInProximityOpensThePuzzleAndDissolvesIt()
    {
        GameObject key = Make("Key");
        // The trigger box is size 2, so the player at x=5 is out of range and at the origin is
        // inside it.
        Box(key, trigger: true, size: 2);
        KeyTrigger trigger = key.AddComponent<KeyTrigger>();
        trigger.keyTone = new AudioClip();
        GameObject blocker = Make("Blocker");
        GameObject puzzle = Make("Puzzle");
        puzzle.AddComponent<MeshRenderer>();
        puzzle.AddComponent<ActivateMaterial>().ZeroDissolve = true;
        PuzzleMaster master = Make("Puzzle Master").AddComponent<PuzzleMaster>();
        master.BlockerObject = blocker;
        master.PuzzleMatter = puzzle;
        master.TriggerObject = key;
        GameObject player = Make("Player", tag: "Player");
        Box(player).transform.position = Vector3.right * 5;

        Host.Step();
        // Pressing Fire1 while out of range leaves Trigger false.
        Tap("Fire1");
        Assert.False(trigger.Trigger);
        player.transform.position = Vector3.zero;
        Host.Step();
        Tap("Fire1");
        Assert.True(trigger.Trigger);
        // The key tone was played through an AudioSource on the key object itself.
        Assert.Same(trigger.keyTone, key.GetComponent<AudioSource>().lastPlayed);
        // The blocker is destroyed, which the engine's overloaded comparison reports as equal to
        // null.
        Assert.True(blocker == null);
        Host.Step(150);
        // With ZeroDissolve set, 150 frames drive the amount to 1.
        Assert.InRange(puzzle.GetComponent<MeshRenderer>().sharedMaterial.GetFloat("_DisolveAmount"), 1, 1.01f);
    }

    [Fact]
    public void RevealTriggerStartsItsTargetsDissolve()
    {
        GameObject statue = Make("Statue");
        statue.AddComponent<MeshRenderer>();
        statue.AddComponent<ActivateMaterial>();
        RevealTrigger reveal = Make("Reveal").AddComponent<RevealTrigger>();
        reveal.ToBeRevealed = statue;
        Material material = statue.GetComponent<MeshRenderer>().sharedMaterial;

        Host.Step(10);
        // Before Trigger is set the amount stays at 0. 50 frames afterwards it is about 0.5.
        Assert.Equal(0, material.GetFloat("_DisolveAmount"));
        reveal.Trigger = true;
        Host.Step(50);
        Assert.InRange(material.GetFloat("_DisolveAmount"), 0.45f, 0.55f);
    }
}
