/*
 * A base class for xUnit test classes that rebuilds an empty scene in its constructor. Its helpers
 * make objects, attach colliders and components, set serialized fields by name, press buttons and
 * step frames. The assembly attribute turns off parallel tests because Host is static state that
 * all tests share.
 */
using System;
using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene of the engine stand-in.
/// </summary>
public abstract class Scene
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    protected Scene()
    {
        Host.Reset();
    }

    protected static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // If parent is null the object stays at the scene root.
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Adds the component and sets its serialized fields, as the scene file does.
    /// </summary>
    protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            // The field is found by its name string, for example "_playerHealthText". The values
            // are applied in the order given.
            Host.Set(component, field, value);
        }
        return component;
    }

    protected static GameObject Prefab(string tag)
    {
        GameObject prefab = Make(tag, tag: tag);
        // The object has the same name and tag, and it is inactive. Tests use it through
        // Instantiate copies.
        prefab.SetActive(false);
        return prefab;
    }

    protected static BoxCollider Box(GameObject go, bool trigger = false, float size = 1)
    {
        // With the default size the box is a unit cube around the object's origin.
        return Add<BoxCollider>(go, ("isTrigger", trigger), ("size", Vector3.one * size));
    }

    protected static T Ui<T>(string name = "ui") where T : Graphic => new GameObject(name, typeof(RectTransform)).AddComponent<T>();

    /// <summary>
    /// The button is held for exactly one stepped frame and then released for one frame.
    /// </summary>
    protected static void Tap(string button)
    {
        Host.Press(button);
        Host.Step();
        Host.Release(button);
        Host.Step();
    }

    protected static PlayerHealth Player(out Text text)
    {
        GameObject player = Make("Player", tag: "Player");
        Box(player);
        // The rigidbody is kinematic, so the player moves only where a test sets its position.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<AudioSource>();
        text = Ui<Text>();
        return Add<PlayerHealth>(player, ("_playerHealthText", text), ("_playerDamageEffect", new GameObject("Damage")));
    }

    /// <summary>
    /// Steps frames until done, at most frames of them.
    /// </summary>
    protected static void StepUntil(Func<bool> done, int frames = 1000)
    {
        // When the frame limit runs out the loop stops silently, and the caller's asserts decide
        // whether the test fails.
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Step();
        }
    }

    protected static GameManager Manager(GameObject gameOverPanel = null)
    {
        return Add<GameManager>(Make("GameManager"), ("_gameOverPanel", gameOverPanel ?? new GameObject("Game Over")));
    }
}
