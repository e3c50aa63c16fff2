// Level 4 (e_4): rain and rainbow on a boat, with the rain that follows the boat, sky colours,
// flotsam, a cloud barrier, the rainbow road, a cloud road and drifting clouds.
using UnityEngine;

public static partial class Scenes
{
    static void Level4()
    {
        var lv = Current = new Level();
        // The police boat has no wheels; its COM is looked up as the cars' is.
        var boat = Vehicle<PoliceBoat>(lv, 0, 500);
        boat.boatCOM = lv.Police.transform.Find("COM");
        boat.propellerAnim = Obj("Propeller", lv.Police, -1.5f, -0.5f).AddComponent<Animator>();

        var rain = Obj("Rain").AddComponent<RainParticle>();
        rain.rainTransform = Particles("RainPS", rain.gameObject).transform;
        // The follow and stop triggers are children of Rain at x = 30 and 290.
        rain.m_Boat = lv.Police.transform;
        rain.followTrigger = Trigger("RainFollowTrigger", rain.gameObject, 30, 0);
        rain.stopFollowTrigger = Trigger("RainStopTrigger", rain.gameObject, 290, 0, false);

        var manage = Obj("SceneManage").AddComponent<FourthSceneManage>();
        manage.bankAnim = Skeleton("Bank", null, 5, 3);
        manage.robberAnim = Robbers(3, 5);
        // Four splash particle systems, all children of the manager.
        manage.animWaterParticles = Many(4, i => Particles("WaterSplash" + i, manage.gameObject));
        manage.m_Camera = lv.Camera;
        // The manager holds the same RainParticle that the rain object carries.
        manage._rainParticle = rain;
        manage.m_policeBoat = lv.Police;
        manage.guideButton = lv.Guide;
        manage.startFollowTrigger = lv.StartFollow;
        manage.systemMoveTrigger = lv.SystemMove;
        manage.endFollowTrigger = lv.EndFollow;
        manage.limitCollider = Limit();
        manage.mS_EXP = Obj("MS_EXP").AddComponent<MS_EXP>();
        manage.vr = Sprite("BankView", null, 5, 3);
        manage.m_Materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };

        // MakeBanditBoat fills lv.Bandit, Inductor and Body for PlayLevel's rams, with show points
        // at 60, 140 and 220.
        var bandit = MakeBanditBoat(lv, 60);
        var boss = Bandit<FourthBanditBoss>("Boss", 0, 0, out var bossSkeleton);
        boss.transform.SetParent(bandit.transform, false);
        boss.childSkeleton = bossSkeleton;
        // Parented to the boat at x offset 3.
        boss.fallPosition = Obj("FallPosition", lv.Bandit, 3, 0).transform;
        bandit.banditBoss = boss;
        lv.Boss = boss.gameObject;

        for (int i = 0; i < 3; i++)
        {
            var fry = Bandit<FourthBanditFry>("Fry" + i, 100 + i * 60, 0, out var skeleton);
            // i % 2 gives characters 0, 1 and 0, so the first and third fry share one.
            fry._Character = (FourthBanditFry.Character)(i % 2);
            fry.childSkeleton = skeleton;
            fry.fingertip = FingerTip(fry.gameObject);
            lv.Fry.Add(fry.gameObject);
        }

        // props
        var sky = Sprite("Sky", lv.Camera, 0, 0);
        var storm = Obj("SkyStorm").AddComponent<SkyColorEventTwo>();
        // Trigger_2 comes first on the track, at x = 90; Trigger_1 is at 280.
        storm.Trigger_2 = Trigger("StormTrigger", storm.gameObject, 90, 0);
        storm.Trigger_1 = Trigger("SunTrigger", storm.gameObject, 280, 0, false);
        // The sun and storm skies are camera children one unit up, apart from Sky at the camera's
        // origin; the storm sky starts at alpha 0.
        storm.sky_1 = new GameObject[] { Sprite("SunSky", lv.Camera, 0, 1) };
        storm.sky_2 = new GameObject[] { Sprite("StormSky", lv.Camera, 0, 1) };
        storm.sky_2[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // These lightning particles are also handed to skyColor below, so both events hold the
        // same system.
        storm.m_Particle = Particles("Lightning", lv.Camera);

        // At x = 420, past the sun trigger at 280; the target colour is light blue, and both sun
        // sprites start at alpha 0.
        var skyColor = Trigger("SkyColorTrigger", null, 420, 0).AddComponent<SkyColorEvent>();
        skyColor.m_Sky = sky;
        skyColor.m_Color = new Color(0.5f, 0.8f, 1f, 1f);
        skyColor.haveOtherSky = true;
        skyColor.otherSky_1 = Sprite("Sun", lv.Camera, -5, 4);
        skyColor.otherSky_2 = Sprite("SunRays", lv.Camera, -5, 4);
        skyColor.otherSky_1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        skyColor.otherSky_2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        skyColor.particlePlay = false;
        skyColor.m_Particle = storm.m_Particle;

        // One FlotsamEffect prefab, with a Sparkle child, is shared by both pieces.
        var effect = Prefab("FlotsamEffect");
        Particles("Sparkle", effect);
        for (int i = 0; i < 2; i++)
        {
            // i = 0 makes the ring at x = 120 and i = 1 the wood at 135, both half a unit down;
            // the same i picks the FlotsamType.
            var flotsam = Solid(i == 0 ? "FlotsamRing" : "FlotsamWood", null, 120 + i * 15, -0.5f).AddComponent<Flotsam>();
            flotsam._FlotsamType = (FlotsamType)i;
            flotsam.childObject = Sprite("Item", flotsam.gameObject);
            flotsam.effect = effect;
            flotsam._PS = Particles("Splash", flotsam.gameObject);
        }

        var barrier = Obj("CloudBarrier", null, 250, 0).AddComponent<CloudBarrier>();
        // The barrier triggers sit at x = 235, 250 and 270.
        barrier.showTrigger = Trigger("BarrierShowTrigger", barrier.gameObject, -15, 0);
        barrier.disapperaTrigger = Trigger("BarrierDisappearTrigger", barrier.gameObject, 0, 0);
        barrier.recoverTrigger = Trigger("BarrierRecoverTrigger", barrier.gameObject, 20, 0, false);
        // Three sprites, all named Barrier, each in its own slot at x offset 2, 3 and 4, and 1.2
        // up within the slot.
        barrier.barriers = Many(3, i => Sprite("Barrier", Obj("BarrierSlot" + i, barrier.gameObject, 2 + i, 0), 0, 1.2f));
        barrier.cloudPS = Particles("CloudPS", barrier.gameObject);

        var rainbow = Obj("RainbowRoad", null, 300, 0).AddComponent<RainbowRoad>();
        var rr = rainbow.gameObject;
        // The lead points sit at the road's origin and at (30, 10), each with a trail renderer and
        // its own Stars particles.
        rainbow.leadPoint_1 = Obj("LeadPoint1", rr);
        rainbow.leadPoint_2 = Obj("LeadPoint2", rr, 30, 10);
        rainbow.leadPoint_1.AddComponent<TrailRenderer>();
        rainbow.leadPoint_2.AddComponent<TrailRenderer>();
        rainbow.starPS_1 = Particles("Stars", rainbow.leadPoint_1);
        rainbow.starPS_2 = Particles("Stars", rainbow.leadPoint_2);
        // The index picks y from the four-value array, so paths_1 runs through x = 10, 20, 30 and
        // 40 at y = 5, 9, 10 and 9. Many must pass i from 0 to 3, or the lookup goes out of range.
        rainbow.paths_1 = Many(4, i => Obj("Path1_" + i, rr, 10 + i * 10, new[] { 5f, 9f, 10f, 9f }[i]).transform);
        // paths_2 runs through x = 40, 50 and 60 at y = 7, 3.5 and 0.
        rainbow.paths_2 = Many(3, i => Obj("Path2_" + i, rr, 40 + i * 10, 7 - i * 3.5f).transform);
        // The triggers sit at offsets 5, (25, 8), (40, 9), 65 and 100 along the road.
        rainbow.startTrigger = Trigger("RainbowStartTrigger", rr, 5, 0);
        rainbow.trigger_1 = Trigger("RainbowTrigger1", rr, 25, 8);
        rainbow.trigger_2 = Trigger("RainbowTrigger2", rr, 40, 9);
        rainbow.endTrigger = Trigger("RainbowEndTrigger", rr, 65, 0, false);
        rainbow.rainbowRecoverTrigger = Trigger("RainbowRecoverTrigger", rr, 100, 0);
        rainbow.frontTerrain = Solid("FrontTerrain", rr, 20, 4);
        // The front terrain at (20, 4) is solid; the back one at (45, 6) is a trigger.
        rainbow.backTerrain = Trigger("BackTerrain", rr, 45, 6);

        var cloudRoad = Obj("CloudRoad", null, 380, 0).AddComponent<CloudRoad>();
        cloudRoad.m_Road = Sprite("Road", cloudRoad.gameObject);
        // The CloudRoadEvent trigger is unparented at (390, 1), ten units past the road, with its
        // CloudBack sprite half a unit up.
        var cloudEvent = Trigger("CloudRoadEvent", null, 390, 1);
        Sprite("CloudBack", cloudEvent, 0, 0.5f);
        cloudEvent.AddComponent<CloudRoadEvent>();

        var clouds = Obj("Clouds", null, 0, 8).AddComponent<Cloud>();
        clouds.minX = -30;
        clouds.maxX = 30;
        // Same clouds as level 1: x = -20, 0 and 20, within -30 to 30.
        clouds.clouds = Many(3, i => Sprite("Cloud" + i, clouds.gameObject, -20 + i * 20, 0).transform);
    }

    /// <summary>
    /// The bandit boat: three show points, its triggers, propeller, coins, splashes and glass.
    /// </summary>
    static BanditBoat MakeBanditBoat(Level lv, float x)
    {
        lv.Bandit = Solid("BanditBoat", null, x, 0);
        // The boat's body gets mass 100; the other bandit helpers leave mass unset.
        lv.Bandit.AddComponent<Rigidbody2D>().mass = 100;
        var boat = lv.Bandit.AddComponent<BanditBoat>();
        lv.Inductor = Obj("Inductor", lv.Bandit);
        lv.Inductor.AddComponent<CircleCollider2D>().isTrigger = true;
        lv.Body = Trigger("BodyTrigger", lv.Bandit);
        boat.inductorTrigger = lv.Inductor;
        boat.bodyTrigger = lv.Body;
        boat.bodySprite = Many(4, i => Sprite("Body" + i, lv.Bandit, 0, 0, i == 0));
        boat.boatPropellerAnim = Obj("Propeller", lv.Bandit, -1.5f, -0.5f).AddComponent<Animator>();
        boat.bodyWaterPS = Particles("WaterPS", lv.Bandit);
        boat.bodyCloudPS = Particles("CloudPS", lv.Bandit);
        boat.showPointPosition = Points("ShowPoint", x, x + 80, x + 160);
        boat.showPointTrigger = Trigger("ShowPointTrigger", null, x + 30, 0);
        // The coins sit at x offsets -1, -0.5 and 0, one unit up.
        boat.coins = Many(3, i => Sprite("Coin" + i, lv.Bandit, -1 + i * 0.5f, 1));
        boat.coinParticle = Particles("Coins", lv.Bandit);
        boat.glassParticle = Particles("Glass", lv.Bandit);
        // The BanditView child that PlayLevel finds by name.
        boat.vr = Sprite("BanditView", lv.Bandit);
        return boat;
    }
}
