/*
 * Drives the bat-cave scripts through the Scene fixture: the title menu, the bat's flight and
 * collisions, the sonar pulse, hunger and stamina, insects, the ground shadow and crosshair, and
 * the health pulse. Bat builds the player so that Movement, SonarWave, HungerSystem, the sonar
 * trigger and the depth-of-field effect all reference one another. Each test steps frames or taps
 * inputs, then checks stamina, scales, sounds, colours, flags and the active scene.
 */
using System.Collections.Generic;
using Standin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class BatCaveTests : Scene
{
    static AudioSource Sound(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // Every source gets a clip, so the isPlaying checks have something to play.
        source.clip = new AudioClip();
        return source;
    }

    /// <summary>
    /// The bat at the origin, looking along z, with its child "Player Camera" holding the hunger,
    /// the sonar and its growing trigger.
    /// </summary>
    static SonarWave Bat()
    {
        GameObject bat = Make("Bat", tag: "Player");
        bat.AddComponent<Rigidbody>();
        Box(bat);
        Movement movement = bat.AddComponent<Movement>();
        movement.hitSound = Sound(bat);
        movement.biteSound = Sound(bat);
        GameObject view = Make("Player Camera", bat.transform);
        HungerSystem hunger = view.AddComponent<HungerSystem>();
        hunger.staminaIcons = new List<Image> { Ui<Image>(), Ui<Image>(), Ui<Image>() };
        GameObject trigger = Make("Sonar", view.transform);
        Box(trigger, trigger: true);
        // The sonar trigger starts at zero scale. A pulse grows it and then shrinks it back to
        // zero.
        trigger.transform.localScale = Vector3.zero;
        trigger.AddComponent<SonarTrigger>();
        movement.sonar = view.AddComponent<SonarWave>();
        movement.sonar.hunger = hunger;
        movement.sonar.dofComponent = view.AddComponent<DepthOfField>();
        movement.sonar.sonarTrigger = trigger.transform;
        movement.sonar.audioSource = Sound(view);
        return movement.sonar;
    }

    /// <summary>
    /// A fly as the cave holds it: tagged Food, with InsectVisual and FlyCollision.
    /// </summary>
    static GameObject Fly(Vector3 position)
    {
        GameObject fly = Make("Fly", tag: "Food");
        fly.AddComponent<MeshRenderer>();
        Box(fly, trigger: true);
        InsectVisual visual = fly.AddComponent<InsectVisual>();
        visual.highlightParticle = fly.AddComponent<ParticleSystem>();
        // The highlight starts fully transparent. Revealing the fly is expected to raise alpha to
        // 1.
        visual.highlightParticle.startColor = new Color(1, 1, 0, 0);
        visual.flybody = Prefab("Fly Body");
        fly.AddComponent<FlyCollision>();
        fly.transform.position = position;
        return fly;
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void StartInputHidesTheMenuAndShowsTheCrosshair()
    {
        Menu Title()
        {
            Menu menu = Make("Menu").AddComponent<Menu>();
            menu.menuText = Ui<Text>();
            menu.titleText = Ui<Text>();
            menu.batImage = Ui<Image>();
            menu.crosshair = Ui<Image>();
            return menu;
        }
        Menu first = Title();
        Host.Step();
        // Before the start input, the crosshair is hidden by a zero scale.
        Assert.Equal(Vector3.zero, first.crosshair.rectTransform.localScale);
        Tap("B_Button");
        Assert.False(first.menuText.enabled || first.titleText.enabled || first.batImage.enabled);
        Assert.Equal(new Vector3(1, 1, 0), first.crosshair.rectTransform.localScale);

        Menu second = Title();
        Host.Step();
        // Holding S is also expected to start the game, even without B_Button.
        Host.Press("S");
        Host.Step();
        Assert.False(second.menuText.enabled || second.titleText.enabled || second.batImage.enabled);
    }

    [Fact]
    public void BatStaysStillUntilStartedThenFliesSteersAndHears()
    {
        Movement bat = Bat().GetComponentInParent<Movement>();
        Rigidbody body = bat.GetComponent<Rigidbody>();
        // Before the start input, the bat does not move, yet the fly and rock contacts below still
        // play their sounds.
        Host.Step(10);
        Assert.Equal(Vector3.zero, bat.transform.position);
        // At x 0.8 the fly's box overlaps the bat's box, so the bite sound plays. The rock at -0.8
        // then triggers the hit sound.
        Fly(new Vector3(0.8f, 0, 0));
        Host.Step();
        Assert.True(bat.biteSound.isPlaying);
        Assert.False(bat.hitSound.isPlaying);
        Box(Make("Rock"), trigger: true).transform.position = new Vector3(-0.8f, 0, 0);
        Host.Step();
        Assert.True(bat.hitSound.isPlaying);

        Tap("B_Button");
        Host.Step(10);
        // Once started, the bat flies forward at 2.5. Holding S doubles this to 5.
        Assert.Equal(new Vector3(0, 0, 2.5f), body.velocity);
        Assert.True(bat.transform.position.z > 0.2f);
        Host.Press("S");
        Host.Step(2);
        Assert.Equal(5, body.velocity.z);
        // A frame with no physics step, as when the frame rate is above the physics rate.
        Time.timeScale = 0;
        Host.Release("S");
        Host.Step();
        Time.timeScale = 1;
        Host.Step(2);
        // Releasing S during the frame with no physics step still brings the speed back to 2.5
        // afterwards.
        Assert.Equal(2.5f, body.velocity.z);
        Assert.Equal(2, bat.sonar.hunger.m_currentStamina);

        // Mouse X turns the bat toward +x, and the up arrow tips its nose down, so forward.y turns
        // negative.
        Host.SetAxis("Mouse X", 2);
        Host.Press("UpArrow");
        Host.Step(10);
        Assert.True(bat.transform.forward.x > 0.1f);
        Assert.True(bat.transform.forward.y < -0.1f);
        Tap("Start_Button");
        // Start_Button destroys the bat.
        Assert.True(bat == null);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void SonarChargesStaminaFocusesOutGrowsItsTriggerAndResets()
    {
        SonarWave sonar = Bat();
        Host.Step();

        // A pulse costs one of the 3 stamina and plays the sonar sound.
        Tap("Space");
        Assert.Equal(2, sonar.hunger.m_currentStamina);
        Assert.True(sonar.audioSource.isPlaying);
        Host.Step(50);
        Assert.True(sonar.dofComponent.focalLength > 20);
        // After 50 steps, the focal length has passed 20 and the trigger has grown to about 24.
        Assert.InRange(sonar.sonarTrigger.localScale.x, 23, 25);
        Host.Step(110);
        // The trigger grows no larger than 70. It is expected back at zero 100 steps later.
        Assert.Equal(Vector3.one * 70, sonar.sonarTrigger.localScale);
        Host.Step(100);
        Assert.Equal(Vector3.zero, sonar.sonarTrigger.localScale);
    }

    [Fact]
    public void SonarChargesOncePerPulseAndNothingWithoutStamina()
    {
        SonarWave sonar = Bat();
        Host.Step();

        // A second EmitSonar during the same pulse charges nothing more, so stamina stays at 2.
        sonar.EmitSonar();
        sonar.EmitSonar();
        Assert.Equal(2, sonar.hunger.m_currentStamina);
        Host.Step(260);
        // This takes stamina from 2 to 0, after which a pulse neither sounds nor grows the
        // trigger.
        sonar.hunger.DecreaseStamina(2);
        sonar.EmitSonar();
        Host.Step(10);
        Assert.False(sonar.audioSource.isPlaying);
        Assert.Equal(Vector3.zero, sonar.sonarTrigger.localScale);
    }

    [Fact]
    public void TheGrowingSonarRevealsInsects()
    {
        Bat();
        GameObject fly = Fly(new Vector3(0, 0, 10));
        InsectVisual visual = fly.GetComponent<InsectVisual>();
        Host.Step();
        // Insects start hidden: no renderer and no fly body.
        Assert.False(fly.GetComponent<MeshRenderer>().enabled);
        Assert.False(visual.flybody.activeSelf);

        Tap("Space");
        Host.Step(50);
        // Fifty steps after the pulse, the growing trigger reaches the fly 10 units ahead and
        // reveals it.
        Assert.True(visual.flybody.activeSelf);
        Assert.Equal(new Color(1, 1, 0, 1), visual.highlightParticle.startColor);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void EatingAFlyRestoresStaminaUpToThreeAndRemovesTheFly()
    {
        HungerSystem hunger = Bat().hunger;
        GameObject fly = Fly(new Vector3(0, 0, 3));
        Host.Step();
        hunger.DecreaseStamina(2);
        // Stamina goes from 3 to 1, so icon 1 turns transparent.
        Assert.Equal(new Color(0, 0, 0, 0), hunger.staminaIcons[1].color);

        // The hunger object's parent is the bat, so this moves the bat onto the fly.
        hunger.transform.parent.position = new Vector3(0, 0, 3);
        Host.Step();
        Assert.Equal(2, hunger.m_currentStamina);
        // Eating adds one point, taking stamina to 2, and icon 1 shows again at alpha 0.9.
        Assert.Equal(new Color(0, 0, 0, 0.9f), hunger.staminaIcons[1].color);
        Assert.False(fly.GetComponent<BoxCollider>().enabled);
        Assert.False(fly.GetComponent<MeshRenderer>().enabled);
        // The eaten fly turns off its collider and renderer and stops looping its particles. It is
        // destroyed within the following 101 steps.
        Assert.False(fly.GetComponent<ParticleSystem>().loop);
        Host.Step(101);
        Assert.True(fly == null);
        hunger.IncreaseStamina(5);
        // Stamina is capped at 3 and floored at 0.
        Assert.Equal(3, hunger.m_currentStamina);
        hunger.DecreaseStamina(9);
        Assert.Equal(0, hunger.m_currentStamina);
    }

    [Fact]
    public void ShadowSitsBelowThePlayerAndTheCrosshairFollowsTheDistance()
    {
        // The shadow is placed below the player at x 0, z 0.
        Make("Player", tag: "Player").transform.position = Vector3.up * 5;
        Box(Make("Floor"));
        GameObject wall = Make("Wall");
        Box(wall).transform.position = new Vector3(0, 5, 101);
        ShadowCaster shadow = Make("Shadow").AddComponent<ShadowCaster>();
        shadow.playerCamera = Make("Camera").AddComponent<Camera>();
        shadow.crosshairImage = Ui<Image>();

        Host.Step();
        // The floor box's top face, at y 0.5, is where the shadow lands.
        Assert.Equal(new Vector3(0, 0.5f, 0), shadow.transform.position);
        Assert.Equal(20.025f, shadow.crosshairImage.rectTransform.sizeDelta.x, 3);
        Object.Destroy(wall);
        Host.Step(2);
        // Once the wall is gone, the crosshair shrinks to 0.05.
        Assert.Equal(0.05f, shadow.crosshairImage.rectTransform.sizeDelta.y, 3);
    }

    [Fact]
    public void HealthPulseWrapsFollowsHealthAndLoadsDeathBelowNine()
    {
        GameObject player = Make("Player", tag: "Player");
        player.AddComponent<AudioSource>();
        AudioSource heartbeat = Sound(player);
        HealthPulse pulse = new GameObject("Pulse", typeof(RectTransform)).AddComponent<HealthPulse>();
        // The pulse starts at x 80 and is expected at 100 after 18 steps.
        pulse.transform.position = new Vector3(80, 0, 0);

        Host.Step(18);
        Assert.Equal(100, pulse.transform.position.x);
        Host.Step(82);
        float quiet = heartbeat.volume;
        Host.Step(400);
        Assert.Equal(pulse.Health, ((RectTransform)pulse.transform).sizeDelta.y);
        // The pulse's height follows Health. The heartbeat volume is (110 − Health) × 0.01, so it
        // grows as health falls.
        Assert.Equal((110 - pulse.Health) * 0.01f, heartbeat.volume, 4);
        Assert.True(heartbeat.volume > quiet);
        Host.Step(2800);
        // The death scene loads only after 2950 more steps, once health has dropped below nine.
        Assert.NotEqual("death", SceneManager.GetActiveScene().name);
        Host.Step(150);
        Assert.Equal("death", SceneManager.GetActiveScene().name);
    }
}
