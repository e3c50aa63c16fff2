// Taps on collectibles and the props that react to the police car, each in the
// level scene that holds it, then the branches they rest on.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class PropTests : TestBase
{
    static GameObject Police { get { return Scenes.Current.Police; } }
    static Transform Package { get { return Police.transform.Find("Package"); } }
    /// <summary>
    /// The animation currently playing on the dinosaur police. Props that break the road expect
    /// "kaicheshengqi" here.
    /// </summary>
    static string Dinosaur { get { return DinosaurPolice._instance._SA.AnimationName; } }

    /// <summary>
    /// Loads the scene and runs 0.1 s before searching, then returns the first object of type T
    /// found, or null if there is none.
    /// </summary>
    static T Load<T>(string scene) where T : Object
    {
        SceneManager.LoadScene(scene);
        Engine.Run(0.1f);
        return Find<T>();
    }

    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>
    /// The police object is always the one that enters or leaves.
    /// </summary>
    static bool Enter(GameObject trigger) { return Host.Enter(trigger, Police); }
    static bool Exit(GameObject trigger) { return Host.Exit(trigger, Police); }
    /// <summary>
    /// Matches by prefix rather than exactly, so numbered variants such as burst_balloon_ or
    /// crash_snowball_metal_ all count together.
    /// </summary>
    static int Count(string start) { return Engine.Log.FindAll(l => l.StartsWith(start)).Count; }
    static float Alpha(GameObject go) { return go.GetComponent<SpriteRenderer>().color.a; }
    static bool IsTrigger(GameObject go) { return go.GetComponent<Collider2D>().isTrigger; }

    // ---- level 1 ----

    [Fact]
    public void CoinBoxSendsItsCoinsToThePackageOnce()
    {
        // The box takes one tap. It plays its sound once and shows its open head.
        var box = Load<CoinBox>("e_1");
        var coins = box.myCoins;
        Assert.True(Host.Tap(box.gameObject));
        Assert.False(Host.Tap(box.gameObject));
        Assert.Equal(1, Count("[sound] play wood_metal_box"));
        Assert.True(box.boxHead.activeSelf);

        // After 1.5 s each coin is a child of the police Package, within 0.05 of its origin and
        // inactive. Three get_award sounds have played.
        Engine.Run(1.5f);
        Assert.All(coins, c =>
        {
            Assert.Same(Package, c.transform.parent);
            Assert.True(c.transform.localPosition.magnitude < 0.05f);
            Assert.False(c.gameObject.activeSelf);
        });
        Assert.Equal(3, Count("[sound] play get_award"));
        Engine.Run(3);
        // Compared with == null, which Unity's equality treats as true once an object is
        // destroyed.
        Assert.All(coins, c => Assert.True(c == null));
    }

    [Fact]
    public void BalloonBurstsOnTapAndFloatsFreeWhenThePoliceCutItsLine()
    {
        var balloon = Load<Balloon>("e_1");
        // A tap bursts the balloon. Its trigger turns off, the sprite's Animator starts and the
        // sprite takes balloonColor. A second tap is refused and the balloon is destroyed within
        // 0.5 s.
        Assert.True(Host.Tap(balloon.balloon));
        Assert.Equal(1, Count("[sound] play burst_balloon_"));
        Assert.False(balloon.m_Trigger.activeSelf);
        Assert.True(balloon.balloonSprite.GetComponent<Animator>().enabled);
        Assert.Equal(balloon.balloonColor, balloon.balloonSprite.color);
        Assert.False(Host.Tap(balloon.balloon));
        Engine.Run(0.5f);
        Assert.True(balloon == null);

        // A fresh load gives an untouched balloon for the second path.
        balloon = Load<Balloon>("e_1");
        // When the police enter the trigger, the line breaks and the hinge is disabled. The
        // balloon is still alive at 4.8 s, tested by Unity's bool conversion, and gone by 5.1 s.
        Assert.True(Enter(balloon.m_Trigger));
        Assert.Contains("[sound] play break_balloon_line", Engine.Log);
        Assert.False(balloon.m_Trigger.activeSelf);
        Assert.False(balloon.balloon.GetComponent<HingeJoint2D>().enabled);
        Engine.Run(4.8f);
        Assert.True(balloon);
        Engine.Run(0.3f);
        Assert.True(balloon == null);
    }

    [Fact]
    public void BeansPourBetweenTheirTwoTriggersAtTheVolumeOfTheirView()
    {
        var beans = Load<Beans>("e_1");
        // The first trigger fires once. It starts the particles and the candies loop a single
        // time.
        Assert.True(Enter(beans.trigger_1));
        Assert.False(Enter(beans.trigger_1));
        Assert.True(beans.beansPS.isPlaying);
        Assert.Equal(1, Count("[sound] loop candies"));
        // The AudioSource on the audio manager whose clip is named candies. Its volume is 0 until
        // the beans' view is shown, 1 while it is shown and 0 again once it is hidden.
        var sound = Array.Find(App.MgrAudio.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "candies");
        Assert.Equal(0, sound.volume);
        Host.Show(beans.vr);
        Assert.Equal(1, sound.volume);
        Host.Hide(beans.vr);
        Assert.Equal(0, sound.volume);

        // The second trigger stops both particles and sound, and leaves the first trigger active.
        Assert.True(Enter(beans.trigger_2));
        Assert.False(beans.beansPS.isPlaying);
        Assert.Contains("[sound] stop candies", Engine.Log);
        Assert.True(beans.trigger_1.activeSelf);
    }

    [Fact]
    public void DropStonesBreakTheRoadOneByOne()
    {
        var drop = Load<DropStone>("e_1");
        var stones = drop.stones;
        // The drop fires once. It plays break_road once and sets the dinosaur's road animation.
        Assert.True(Enter(drop.gameObject));
        Assert.False(Enter(drop.gameObject));
        Assert.Equal(1, Count("[sound] play break_road"));
        Assert.Equal("kaicheshengqi", Dinosaur);

        // At 0.6 s only the first stone has grown, to 1.1, and it is still Static.
        Engine.Run(0.6f);
        Assert.Equal(Vector3.one * 1.1f, stones[0].transform.localScale);
        Assert.Equal(RigidbodyType2D.Static, stones[0].GetComponent<Rigidbody2D>().bodyType);
        // By 2.1 s every stone has lost its collider, falls as Dynamic and spins. By 7.1 s the
        // whole drop is destroyed.
        Engine.Run(1.5f);
        Assert.All(stones, s =>
        {
            Assert.False(s.GetComponent<Collider2D>().enabled);
            Assert.Equal(RigidbodyType2D.Dynamic, s.GetComponent<Rigidbody2D>().bodyType);
            Assert.NotEqual(0, s.GetComponent<Rigidbody2D>().angularVelocity);
        });
        Engine.Run(5);
        Assert.True(drop == null);
    }

    [Fact]
    public void CloudsDriftRightAndWrapAround()
    {
        var clouds = Load<Cloud>("e_1").clouds;
        float x = clouds[0].localPosition.x;
        // Cloud 0 moves 0.3 to the right in one second, checked to two decimals. Cloud 2, placed
        // at x = 30, wraps round to below -29.
        clouds[2].localPosition = new Vector3(30, 0, 0);
        Engine.Run(1);
        Assert.Equal(x + 0.3f, clouds[0].localPosition.x, 2);
        Assert.True(clouds[2].localPosition.x < -29);
    }

    [Fact]
    public void CameraFollowsClampsToItsBorderAndShakesOnceForTwoSeconds()
    {
        SceneManager.LoadScene("e_1");
        // Without the intro, whose pans would tween the camera too.
        GameObject.Find("SceneManage").SetActive(false);
        Engine.Run(0.1f);
        var camera = Scenes.Current.Camera.transform;
        var follow = camera.GetComponent<Camera2DFollow>();
        // Following is forced on, and physics is turned off on the police so that the position set
        // here stays put.
        follow.isFollow = true;
        Police.GetComponent<Rigidbody2D>().simulated = false;
        Police.transform.position = new Vector3(30, 1, 0);
        Engine.Step();
        // The camera keeps the police's x, sits 2 above it and stays at z = -10, so (30, 1) gives
        // (30, 3, -10).
        var target = new Vector3(30, 3, -10);
        Assert.Equal(target, camera.position);

        // With the border on, the same target is clamped to the maximum range: x 30 becomes 20 and
        // y 3 becomes 2.
        follow.borderLimit = true;
        follow.minRange = new Vector2(-5, -5);
        follow.maxRange = new Vector2(20, 2);
        Engine.Step();
        var clamped = new Vector3(20, 2, -10);
        Assert.Equal(clamped, camera.position);

        // The shake is added to the clamped position, not to the target.
        var shake = GameObject.Find("ShakeTrigger");
        // The trigger fires once and turns itself off.
        Assert.True(Enter(shake));
        Assert.False(shake.activeSelf);
        // The shake has not started 0.9 s after the trigger and is running by 1.1 s, keeping the
        // camera within 0.5 of the clamped point.
        Engine.Run(0.9f);
        Assert.False(follow.isShake);
        Engine.Run(0.2f);
        Assert.True(follow.isShake);
        Assert.NotEqual(clamped, camera.position);
        Assert.True((camera.position - clamped).magnitude <= 0.5f);
        // Two seconds later the shake is over, its duration reads 2 and the camera is back exactly
        // on the clamped point.
        Engine.Run(2);
        Assert.False(follow.isShake);
        Assert.Equal(2f, follow.shakeDuration);
        Assert.Equal(clamped, camera.position);

        // Smooth mode snaps both axes when the target leaves both limits in one step.
        follow.borderLimit = false;
        follow.isSmooth = true;
        // With the police at (60, 30), one smoothed step leaves the camera at (50, 25), to three
        // decimals.
        Police.transform.position = new Vector3(60, 30, 0);
        Engine.Step();
        Assert.Equal(50, camera.position.x, 3);
        Assert.Equal(25, camera.position.y, 3);
    }

    [Fact]
    public void OnlyThePoliceTagSetsPropsOff()
    {
        var beans = Load<Beans>("e_1");
        var balloon = Find<Balloon>();
        var drop = Find<DropStone>();
        var stranger = Scenes.Solid("Stranger");
        Engine.Step();
        // A non-police object still enters each trigger, so Enter returns true. One second later
        // none of the props has reacted and no candies or break_ sound appears in the log.
        Assert.True(Host.Enter(beans.trigger_1, stranger));
        Assert.True(Host.Enter(balloon.m_Trigger, stranger));
        Assert.True(Host.Enter(drop.gameObject, stranger));
        Engine.Run(1);
        Assert.False(beans.beansPS.isPlaying);
        Assert.True(balloon.m_Trigger.activeSelf);
        Assert.True(balloon.balloon.GetComponent<HingeJoint2D>().enabled);
        Assert.True(drop.GetComponent<Collider2D>().enabled);
        Assert.DoesNotContain(Engine.Log, l => l.Contains("candies") || l.Contains("break_"));
    }

    // ---- level 2 ----

    [Fact]
    public void NightFallsAndTheEyeAndShootingStarWatchThePolice()
    {
        var night = Load<SkyColorEvent>("e_2");
        var eye = GameObject.Find("SmallEye").GetComponent<Animator>();
        // The small eye opens while the police are inside it and closes when they leave.
        Enter(eye.gameObject);
        Assert.True(eye.GetBool("isOpen"));
        Exit(eye.gameObject);
        Assert.False(eye.GetBool("isOpen"));

        var star = Find<ShootingStar>();
        // The shooting star fires once and shows its star.
        Assert.True(Enter(star.gameObject));
        Assert.False(Enter(star.gameObject));
        Assert.True(star.star.activeSelf);

        // By 1.3 s the sky has its night colour and otherSky_1 is fully opaque. By 4.0 s the
        // shooting star has been destroyed.
        Assert.True(Enter(night.gameObject));
        Engine.Run(1.3f);
        Assert.Equal(night.m_Color, night.m_Sky.GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, Alpha(night.otherSky_1));
        Engine.Run(2.7f);
        Assert.True(star == null);
    }

    [Fact]
    public void SkyAlreadyInItsColourIsLeftAsItIs()
    {
        var night = Load<SkyColorEvent>("e_2");
        // The sky is given its target colour before the event fires, and in that case otherSky_1
        // stays transparent.
        night.m_Sky.GetComponent<SpriteRenderer>().color = night.m_Color;
        Enter(night.gameObject);
        Engine.Run(1.3f);
        Assert.Equal(0, Alpha(night.otherSky_1));
    }

    [Fact]
    public void BatsHoverNearTheirStartAndSqueakWhileSeen()
    {
        SceneManager.LoadScene("e_2");
        var bats = Object.FindObjectsOfType<Bat>();
        // Start positions are taken before any frame runs.
        var starts = Array.ConvertAll(bats, b => b.transform.position);
        Engine.Run(3);
        // After 3 s every bat's animation is enabled and each bat is within 3 units of its start
        // on both axes. At least one bat has moved.
        for (int i = 0; i < bats.Length; i++)
        {
            Assert.True(bats[i]._sa.enabled);
            var moved = bats[i].transform.position - starts[i];
            Assert.True(Mathf.Abs(moved.x) <= 3 && Mathf.Abs(moved.y) <= 3);
        }
        Assert.Contains(bats, b => b.transform.position != starts[Array.IndexOf(bats, b)]);

        // While seen, bat 0 squeaks once. After it is hidden, four more seconds bring no further
        // squeak.
        Host.Show(bats[0].gameObject);
        Engine.Step();
        Assert.Equal(1, Count("[sound] play bat_"));
        Host.Hide(bats[0].gameObject);
        Engine.Run(4);
        Assert.Equal(1, Count("[sound] play bat_"));
    }

    // ---- level 3 ----

    [Fact]
    public void SnowFallsTheSnowmanJumpsAndTheIceWallBreaks()
    {
        var snow = Load<SnowParticleEvent>("e_3");
        // Snow particles play only while the police are inside the trigger.
        Enter(snow.gameObject);
        Assert.True(snow.myPS.isPlaying);
        Exit(snow.gameObject);
        Assert.False(snow.myPS.isPlaying);

        var wall = Find<CarryWall>();
        // The ice wall sets the dinosaur's road animation, is destroyed within 0.6 s and plays
        // ice_floor_water_hard.
        Assert.True(Enter(wall.m_Trigger));
        Assert.Equal("kaicheshengqi", Dinosaur);
        Engine.Run(0.6f);
        Assert.True(wall == null);
        Assert.Contains("[sound] play ice_floor_water_hard", Engine.Log);

        var snowman = Find<Snowman>();
        // Entering makes the snowman play "animation". Two jump events must give snowman_2 and
        // then snowman_1, in that order. Leaving cancels the pending Invoke of AnimationPlay.
        Enter(snowman.gameObject);
        Engine.Step();
        Assert.Equal("animation", snowman._SA.AnimationName);
        snowman._SA.state.RaiseEvent("jump");
        snowman._SA.state.RaiseEvent("jump");
        Assert.Equal(new[] { "[sound] play snowman_2", "[sound] play snowman_1" }, Engine.Log.FindAll(l => l.Contains("snowman_")));
        Exit(snowman.gameObject);
        Assert.False(snowman.IsInvoking("AnimationPlay"));
    }

    [Fact]
    public void SnowballsRollGrowOnSnowAndBurstOnTheCar()
    {
        var fall = Load<SnowBallFall>("e_3");
        // The fall fires once. After 0.6 s its first child, the ball, rolls to the right.
        Assert.True(Enter(fall.m_Trigger));
        Assert.False(Enter(fall.m_Trigger));
        Engine.Run(0.6f);
        var ball = fall.transform.GetChild(0).gameObject;
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 0);
        // Rolling on Ground makes the ball grow over a second without any slide sound.
        Host.Collide(ball, GameObject.Find("Ground"));
        Engine.Run(1);
        Assert.True(ball.transform.localScale.x > 1);
        Assert.DoesNotContain("[sound] play snow_slide", Engine.Log);
        // Hitting the police plays snow_slide and one metal crash, and hides the ball's sprite.
        // The whole fall is destroyed within 1.1 s.
        Host.Collide(ball, Police);
        Assert.Contains("[sound] play snow_slide", Engine.Log);
        Assert.Equal(1, Count("[sound] play crash_snowball_metal_"));
        Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(1.1f);
        Assert.True(fall == null);

        var small = Find<SmallSnowBall>();
        // Entering and leaving the fall trigger leaves exactly two of the small balls active a
        // second later.
        Enter(small.fallTrigger);
        Engine.Run(0.5f);
        Exit(small.fallTrigger);
        Engine.Run(1);
        Assert.Equal(2, Array.FindAll(small.snowBalls, b => b.activeSelf).Length);
        var item = small.snowBalls[0];
        // A hit makes the second metal crash in the test and hides the sprite. By 0.6 s the ball
        // is inactive with its sprite enabled again.
        Host.Collide(item, Police);
        Assert.Equal(2, Count("[sound] play crash_snowball_metal_"));
        Assert.False(item.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.6f);
        Assert.False(item.activeSelf);
        Assert.True(item.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void TelpherCarriesTheCarOverAndBackOneTriggerAtATime()
    {
        var telpher = Load<Telpher>("e_3");
        var car = Police.GetComponent<PoliceSkiCar>();
        var follow = Scenes.Current.Camera.GetComponent<Camera2DFollow>();
        // The front trigger is refused until the left trigger has been entered.
        Assert.False(Enter(telpher.frontTrigger));
        Assert.True(Enter(telpher.leftTrigger));
        // The ride takes control from the car, parents it to the box, raises the back obstacle and
        // stops the camera from following.
        Assert.True(Enter(telpher.frontTrigger));
        Assert.Equal(PoliceSkiCar.ControlState.LoseControl, car._ControlState);
        Assert.Same(telpher.telpherBox.transform, Police.transform.parent);
        Assert.True(telpher.backObstacle.activeSelf);
        Assert.False(follow.isFollow);

        // After 2.1 s the box has turned to 55.5 degrees and the front obstacle is down. The car
        // is unparented, back under player control, and the camera follows again.
        Engine.Run(2.1f);
        Assert.Equal(55.5f, telpher.telpherBox.transform.localEulerAngles.z, 1);
        Assert.False(telpher.frontObstacle.activeSelf);
        Assert.Null(Police.transform.parent);
        Assert.Equal(PoliceSkiCar.ControlState.PlayerControl, car._ControlState);
        Assert.True(follow.isFollow);

        // The left trigger stays refused. The return runs through rightTrigger and then
        // backTriger, turns the box back to 0.5 degrees, lowers the back obstacle and reactivates
        // the left trigger.
        Assert.False(Enter(telpher.leftTrigger));
        Assert.True(Enter(telpher.rightTrigger));
        Assert.True(Enter(telpher.backTriger));
        Engine.Run(2.1f);
        Assert.Equal(0.5f, telpher.telpherBox.transform.localEulerAngles.z, 1);
        Assert.False(telpher.backObstacle.activeSelf);
        Assert.True(telpher.leftTrigger.activeSelf);
    }

    [Fact]
    public void RingRoadTakesTheCarRoundTheLoopOnce()
    {
        var ring = Load<RingRoad>("e_3");
        var car = Police.GetComponent<PoliceSkiCar>();
        var body = Police.GetComponent<Rigidbody2D>();
        // The start trigger puts the car under system control and plays montagne_russe.
        Assert.True(Enter(ring.startTrigger));
        Assert.Equal(PoliceSkiCar.ControlState.SystemControl, car._ControlState);
        Assert.Contains("[sound] play montagne_russe", Engine.Log);

        // trigger_1 makes the back terrain solid and turns gravity off. trigger_2 turns the front
        // terrain into a trigger drawn at sorting order 200.
        Assert.True(Enter(ring.trigger_1));
        Assert.False(IsTrigger(ring.backTerrain));
        Assert.Equal(0, body.gravityScale);
        Assert.True(Enter(ring.trigger_2));
        Assert.True(IsTrigger(ring.frontTerrain));
        Assert.Equal(200, ring.frontTerrain.GetComponent<Renderer>().sortingOrder);
        // The end trigger returns control and gravity. Afterwards the start trigger refuses a
        // second ride.
        Assert.True(Enter(ring.endTrigger));
        Assert.Equal(PoliceSkiCar.ControlState.PlayerControl, car._ControlState);
        Assert.NotEqual(0, body.gravityScale);
        Assert.False(Enter(ring.startTrigger));
    }

    // ---- level 4 ----

    [Fact]
    public void FlotsamRingIsCollectedAndWoodHopsAndFloatsAgain()
    {
        SceneManager.LoadScene("e_4");
        Engine.Run(0.1f);
        var ring = GameObject.Find("FlotsamRing");
        var wood = GameObject.Find("FlotsamWood");
        // Ring and wood each accept one tap only, and the ring plays water_battle.
        Assert.True(Host.Tap(ring));
        Assert.False(Host.Tap(ring));
        Assert.Contains("[sound] play water_battle", Engine.Log);
        Assert.True(Host.Tap(wood));
        Assert.False(Host.Tap(wood));

        // At 0.65 s the wood's child has hopped to y = 4. By 1.35 s the ring sits in the Package
        // with one award sound, and the wood has splashed back down.
        Engine.Run(0.65f);
        Assert.Equal(4, wood.GetComponent<Flotsam>().childObject.transform.localPosition.y, 1);
        Engine.Run(0.7f);
        Assert.Same(Package, ring.transform.parent);
        Assert.Equal(1, Count("[sound] play get_award"));
        Assert.Contains("[sound] play drop_wood_into_water", Engine.Log);
        // At 1.75 s the wood can be tapped again. 2.6 s later the ring is destroyed and the wood
        // remains.
        Engine.Run(0.4f);
        Assert.True(Host.Tap(wood));
        Engine.Run(2.6f);
        Assert.True(ring == null);
        Assert.True(wood);
    }

    [Fact]
    public void RainFollowsTheBoatAndTheStormComesAndGoes()
    {
        var rain = Load<RainParticle>("e_4");
        var rainPS = rain.rainTransform.GetComponent<ParticleSystem>();
        // Physics is turned off on the police so that the positions set here hold.
        Police.GetComponent<Rigidbody2D>().simulated = false;
        // While following, the rain stays 13 above the police, so (50, 0) gives (50, 13, 0).
        Assert.True(Enter(rain.followTrigger));
        Assert.True(rainPS.isPlaying);
        Police.transform.position = new Vector3(50, 0, 0);
        Engine.Step();
        Assert.Equal(new Vector3(50, 13, 0), rain.rainTransform.position);
        // The stop trigger halts the particles and leaves the rain at x = 50 when the police move
        // on to 80.
        Assert.True(Enter(rain.stopFollowTrigger));
        Assert.False(rainPS.isPlaying);
        Police.transform.position = new Vector3(80, 0, 0);
        Engine.Step();
        Assert.Equal(50, rain.rainTransform.position.x);

        var storm = Find<SkyColorEventTwo>();
        // After 1.7 s sky_2 is opaque, sky_1 is clear and the storm particles play. Trigger_2 then
        // refuses, and Trigger_1 reverses all three.
        Assert.True(Enter(storm.Trigger_2));
        Engine.Run(1.7f);
        Assert.Equal(1, Alpha(storm.sky_2[0]));
        Assert.Equal(0, Alpha(storm.sky_1[0]));
        Assert.True(storm.m_Particle.isPlaying);
        Assert.False(Enter(storm.Trigger_2));
        Assert.True(Enter(storm.Trigger_1));
        Engine.Run(1.7f);
        Assert.Equal(1, Alpha(storm.sky_1[0]));
        Assert.Equal(0, Alpha(storm.sky_2[0]));
        Assert.False(storm.m_Particle.isPlaying);
    }

    [Fact]
    public void CloudBarrierDropsAndClearsOncePerPass()
    {
        var barrier = Load<CloudBarrier>("e_4");
        // Both passes must behave the same, so the second pass shows that the recover trigger
        // re-arms the barrier.
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.True(Enter(barrier.showTrigger));
            Assert.False(Enter(barrier.showTrigger));
            // After 0.7 s barrier i has dropped to y = -i, so the three sit at 0, -1 and -2.
            Engine.Run(0.7f);
            for (int i = 0; i < 3; i++) Assert.Equal(-i, barrier.barriers[i].transform.localPosition.y, 2);
            // Recover is refused until the disappear trigger has lifted every barrier to 1.2 and
            // started the cloud particles.
            Assert.False(Enter(barrier.recoverTrigger));
            Assert.True(Enter(barrier.disapperaTrigger));
            Assert.All(barrier.barriers, b => Assert.Equal(1.2f, b.transform.localPosition.y, 3));
            Assert.True(barrier.cloudPS.isPlaying);
            Assert.True(Enter(barrier.recoverTrigger));
        }
        // The crush sound plays once per pass.
        Assert.Equal(2, Count("[sound] play cloud_crush_door"));
    }

    [Fact]
    public void RainbowRoadCarriesTheBoatAndIsErasedAfterwards()
    {
        var road = Load<RainbowRoad>("e_4");
        var boat = Police.GetComponent<PoliceBoat>();
        var trail = road.leadPoint_1.GetComponent<TrailRenderer>();
        // The start trigger gives the boat system control on the rainbow, plays rainbow and sets
        // the trail to last 600 s. Within 0.5 s the lead point has moved.
        Assert.True(Enter(road.startTrigger));
        Assert.Equal(PoliceBoat.ControlState.SystemControl, boat._ControlState);
        Assert.Equal(PoliceBoat.DriveMode.OnRainbow, boat._DriveMode);
        Assert.Contains("[sound] play rainbow", Engine.Log);
        Assert.Equal(600, trail.time);
        Engine.Run(0.5f);
        Assert.NotEqual(Vector3.zero, road.leadPoint_1.transform.localPosition);

        // trigger_1 makes the back terrain solid. trigger_2 turns the front terrain into a trigger
        // and draws the trail at sorting order 169.
        Assert.True(Enter(road.trigger_1));
        Assert.False(IsTrigger(road.backTerrain));
        Assert.True(Enter(road.trigger_2));
        Assert.True(IsTrigger(road.frontTerrain));
        Assert.Equal(169, trail.sortingOrder);
        // The end trigger leaves the boat adrift on cloud, keeps all three triggers active and
        // swaps the terrains back. By 1.3 s the boat is on water under player control.
        Assert.True(Enter(road.endTrigger));
        Assert.Equal(PoliceBoat.ControlState.LoseControl, boat._ControlState);
        Assert.Equal(PoliceBoat.DriveMode.OnCloud, boat._DriveMode);
        Assert.True(road.startTrigger.activeSelf && road.trigger_1.activeSelf && road.trigger_2.activeSelf);
        Assert.False(IsTrigger(road.frontTerrain));
        Assert.True(IsTrigger(road.backTerrain));
        Engine.Run(1.3f);
        Assert.Equal(PoliceBoat.ControlState.PlayerControl, boat._ControlState);
        Assert.Equal(PoliceBoat.DriveMode.OnWater, boat._DriveMode);

        // Recovering the rainbow clears the trail by setting its time to 0 and puts the lead point
        // back at zero.
        Assert.True(Enter(road.rainbowRecoverTrigger));
        Assert.Equal(0, trail.time);
        Assert.Equal(Vector3.zero, road.leadPoint_1.transform.localPosition);
    }

    [Fact]
    public void CloudRoadFloatsAndItsCloudsPartForThePolice()
    {
        var road = Load<CloudRoad>("e_4").m_Road.transform;
        // low starts at 0 and high at -1, so any step's y replaces them. Over 100 steps the road
        // must bob between -0.3 and 0.
        float low = 0, high = -1;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            low = Math.Min(low, road.localPosition.y);
            high = Math.Max(high, road.localPosition.y);
        }
        Assert.Equal(-0.3f, low, 2);
        Assert.Equal(0, high, 2);

        var front = GameObject.Find("CloudRoadEvent");
        var back = front.transform.GetChild(0);
        // With the police inside, the front cloud settles at 0.4 and its first child at 0.7 within
        // 1.6 s. After they leave, the two go to 1 and 0.5.
        Enter(front);
        Engine.Run(1.6f);
        Assert.Equal(0.4f, front.transform.localPosition.y, 3);
        Assert.Equal(0.7f, back.localPosition.y, 3);
        Exit(front);
        Engine.Run(1.6f);
        Assert.Equal(1, front.transform.localPosition.y, 3);
        Assert.Equal(0.5f, back.localPosition.y, 3);
    }

    // ---- level 5 ----

    [Fact]
    public void ConchShowsItsPearlWhileOpenAndAShownPearlIsCollected()
    {
        var conch = Load<Conch>("e_5");
        var pearl = conch.clonePoint.GetChild(0).gameObject;
        var sprite = pearl.GetComponentInChildren<SpriteRenderer>();
        // While the conch is shut, the pearl's sprite is hidden and a tap is refused.
        Assert.False(sprite.enabled);
        Assert.False(Host.Tap(pearl));

        // Entering plays "dakai" and shows the pearl, and shell_open is heard within 0.4 s.
        // Leaving plays "bihe", sounds shell_close and hides the pearl again.
        Assert.True(Enter(conch.gameObject));
        Assert.Equal("dakai", conch._sa.AnimationName);
        Assert.True(sprite.enabled);
        Engine.Run(0.4f);
        Assert.Contains("[sound] play shell_open", Engine.Log);
        Exit(conch.gameObject);
        Assert.Equal("bihe", conch._sa.AnimationName);
        Assert.Contains("[sound] play shell_close", Engine.Log);
        Assert.False(sprite.enabled);
        Assert.False(Host.Tap(pearl));

        Enter(conch.gameObject);
        // Opening a second time still holds one pearl. The pearl then takes one tap only.
        Assert.Equal(1, conch.clonePoint.childCount);
        Assert.True(Host.Tap(pearl));
        Assert.False(Host.Tap(pearl));
        // A tapped pearl stays visible when the shell closes. By 1.35 s it is in the Package with
        // one award sound, and a second later it is destroyed.
        Exit(conch.gameObject);
        Assert.True(sprite.enabled);
        Engine.Run(1.35f);
        Assert.Same(Package, pearl.transform.parent);
        Assert.Equal(1, Count("[sound] play get_award"));
        Engine.Run(1);
        Assert.True(pearl == null);
    }

    [Fact]
    public void CrabRisesLooksTowardsTheCarAndSinks()
    {
        var crab = Load<Crab>("e_5");
        // Physics is turned off on the police so that the positions set here hold.
        Police.GetComponent<Rigidbody2D>().simulated = false;
        Police.transform.position = new Vector3(100, 0, 0);
        // The show trigger plays underwater_crab_1, and within 1.1 s the crab rises to y = 0.2.
        Assert.True(Enter(crab.showTrigger));
        Assert.Contains("[sound] play underwater_crab_1", Engine.Log);
        Engine.Run(1.1f);
        Assert.Equal(0.2f, crab.m_Crab.transform.localPosition.y, 3);

        // With the police at x = 100 the crab looks with "youkan2". Once they move to 200 it
        // switches to "zuokan2".
        Enter(crab.lookTrigger);
        Engine.Run(0.5f);
        Assert.Equal("youkan2", crab.crabAnim.AnimationName);
        Police.transform.position = new Vector3(200, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("zuokan2", crab.crabAnim.AnimationName);
        // A sound each change of look, not each check.
        Assert.Equal(2, Engine.Log.FindAll(l => l.StartsWith("[sound] play underwater_crab_") && "234".Contains(l[l.Length - 1])).Count);
        // Leaving the look trigger returns the crab to "daiji".
        Exit(crab.lookTrigger);
        Assert.Equal("daiji", crab.crabAnim.AnimationName);

        // Leaving the show trigger plays underwater_crab_5, and within 1.1 s the crab sinks to
        // -3.5.
        Exit(crab.showTrigger);
        Assert.Contains("[sound] play underwater_crab_5", Engine.Log);
        Engine.Run(1.1f);
        Assert.Equal(-3.5f, crab.m_Crab.transform.localPosition.y, 3);
    }

    [Fact]
    public void CuttlefishSwimsSquirtsInkAndFleesWhenHit()
    {
        var fish = Load<Cuttlefish>("e_5");
        // Showing the fish's view starts one swimming loop, and hiding it stops that loop once.
        Host.Show(fish.vr);
        Assert.Equal(1, Count("[sound] loop underwater_inkfish_swimming_"));
        Host.Hide(fish.vr);
        Assert.Equal(1, Count("[sound] stop underwater_inkfish_swimming_"));

        var hit = fish.transform.localPosition;
        // The hit fires once. It squirts ink, plays gush and starts "animation". Within 2 s the
        // fish is more than 12 to the right of where it was hit.
        Assert.True(Enter(fish.gameObject));
        Assert.False(Enter(fish.gameObject));
        Assert.Contains("[sound] play underwater_inkfish_gush", Engine.Log);
        Assert.True(fish.inkPS.isPlaying);
        Assert.Equal("animation", fish._SA.AnimationName);
        Engine.Run(2);
        Assert.True(fish.transform.localPosition.x > hit.x + 12);
        // By 6.1 s the ink has stopped and the collider is enabled again.
        Engine.Run(4.1f);
        Assert.False(fish.inkPS.isPlaying);
        Assert.True(fish.GetComponent<Collider2D>().enabled);

        // It swims home and goes on wandering.
        Engine.Run(35);
        var home = fish.transform.localPosition;
        Engine.Run(10);
        Assert.NotEqual(home, fish.transform.localPosition);
    }

    [Fact]
    public void SmallFishWanderAndTheSmallBoatRowsWithItsSound()
    {
        SceneManager.LoadScene("e_5");
        Engine.Step();
        var fish = Object.FindObjectsOfType<SmallFish>();
        var starts = Array.ConvertAll(fish, f => f.transform.localPosition);
        var boat = Find<SmallBoat>();
        float x = boat.transform.position.x;
        Engine.Run(4);
        // Every fish has moved, but by no more than 5 in x and 1 in y, with 0.01 allowed for
        // rounding.
        for (int i = 0; i < fish.Length; i++)
        {
            var moved = fish[i].transform.localPosition - starts[i];
            Assert.True(moved.magnitude > 0 && Mathf.Abs(moved.x) <= 5.01f && Mathf.Abs(moved.y) <= 1.01f);
        }
        // The small boat has moved right and its water particles are playing.
        Assert.True(boat.transform.position.x > x);
        Assert.True(boat.waterPS.isPlaying);

        // The boat asks for its loop every second while seen; it plays once, not once a second.
        Host.Show(boat.vr);
        Engine.Run(3);
        Assert.Single(Engine.Log, "[sound] loop underwater_small_boat");
        Host.Hide(boat.vr);
        Assert.Contains("[sound] stop underwater_small_boat", Engine.Log);
    }

    // ---- title ----

    [Fact]
    public void TitleBackgroundTerrainAndRopesKeepMoving()
    {
        SceneManager.LoadScene("title");
        Engine.Step();
        var backgrounds = Object.FindObjectsOfType<TitleBackground>();
        // Background 1 moves 0.3 to the left in a second. Background 0, placed at -33.7, wraps
        // round to beyond 33.
        float x = backgrounds[1].transform.localPosition.x;
        backgrounds[0].transform.localPosition = new Vector3(-33.7f, 0, 0);
        Engine.Run(1);
        Assert.Equal(x - 0.3f, backgrounds[1].transform.localPosition.x, 2);
        Assert.True(backgrounds[0].transform.localPosition.x > 33);

        var terrain = Find<TitleTerrain>().transform;
        float tx = terrain.position.x;
        // When PoliceCar enters the terrain, the terrain jumps 134.8 ahead, to three decimals.
        Assert.True(Host.Enter(terrain.gameObject, GameObject.Find("PoliceCar")));
        Assert.Equal(tx + 134.8f, terrain.position.x, 3);

        // The swaying rope's first link is kinematic and lies to the right of x = 10.5.
        var sway = Find<RopeSlefMovementControl>().transform.GetChild(0);
        Assert.True(sway.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(sway.position.x > 10.5f);

        // The anchor follows the finger: it lies on the z = 0 plane right under it, wherever the
        // camera has moved to.
        var drag = Find<DragRopeWithMouse>().transform.GetChild(0);
        // A touch at (300, 200) is held for one step. The anchor must then sit at z = 0 and
        // project back onto those pixels, to two decimals.
        var finger = new Vector2(300, 200);
        Host.Touch(finger);
        Engine.Step();
        Assert.Equal(0, drag.position.z, 3);
        var seen = Camera.main.WorldToScreenPoint(drag.position);
        Assert.Equal(finger.x, seen.x, 2);
        Assert.Equal(finger.y, seen.y, 2);
        Host.Lift(finger);
    }
}
