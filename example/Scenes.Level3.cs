// Level 3 (e_3): snow on a ski car, the jailbreak of the gem thieves, with snow, a snowman,
// snowballs, a telpher, a ring road, a snow trace and an ice wall.
using UnityEngine;

public static partial class Scenes
{
    static void Level3()
    {
        var lv = Current = new Level();
        // Unlike levels 1 and 2, the police ski car is built here rather than by MakePoliceCar,
        // and it also gets an Animator and snow parts.
        var car = Vehicle<PoliceSkiCar>(lv, 0, 500);
        lv.Police.AddComponent<Animator>();
        car.wheelBody = lv.Police.GetComponent<Rigidbody2D>();
        car.carCOM = lv.Police.transform.Find("COM");
        car.frontWheel = Obj("FrontWheel", lv.Police, 1, -0.5f);
        car.backWheel = Obj("BackWheel", lv.Police, -1, -0.5f);
        car.snowPs = Particles("SnowPS", lv.Police);
        // SnowTrigger and SnowTraceTrigger share the spot 0.8 below the car; only SnowTrigger is
        // held by a field.
        car.snowTrigger = Trigger("SnowTrigger", lv.Police, 0, -0.8f);
        Trigger("SnowTraceTrigger", lv.Police, 0, -0.8f);

        var manage = Obj("SceneManage").AddComponent<ThirdSceneManage>();
        manage.prisonAnim = Skeleton("Prison", null, 5, 3);
        manage.prisonAnim.enabled = false;
        manage.robberAnim = Robbers(3, 5);
        // Two lights at x = 3 and 7, five units up. Each TweenAlpha ping-pongs between 1 and 0.2
        // in 0.5-second legs and starts disabled.
        manage.prisonLight = Many(2, i =>
        {
            var light = Sprite("PrisonLight" + i, null, 3 + i * 4, 5).AddComponent<TweenAlpha>();
            light.from = 1;
            light.to = 0.2f;
            light.duration = 0.5f;
            light.style = UITweener.Style.PingPong;
            light.enabled = false;
            return light;
        });
        manage.m_Camera = lv.Camera;
        manage.m_policeSkiCar = lv.Police;
        manage.guideButton = lv.Guide;
        manage.startFollowTrigger = lv.StartFollow;
        manage.systemMoveTrigger = lv.SystemMove;
        manage.endFollowTrigger = lv.EndFollow;
        manage.limitCollider = Limit();
        manage.mS_EXP = manage.gameObject.AddComponent<MS_EXP>();
        manage.vr = Sprite("PrisonView", null, 5, 3);
        manage.m_Materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };

        // MakeBanditSkiCar fills lv.Bandit, Inductor and Body as the other bandit helpers do; with
        // x = 60 the show points are 60, 140 and 220.
        var bandit = MakeBanditSkiCar(lv, 60);
        var boss = Bandit<ThirdBanditBoss>("Boss", 0, 0.5f, out var bossBody);
        boss.transform.SetParent(bandit.transform, false);
        // Drive and Stunned are children of the boss's body skeleton; Stunned starts inactive.
        boss.childSkeleton_1 = Skeleton("Drive", bossBody.gameObject);
        boss.childSkeleton_2 = Skeleton("Stunned", bossBody.gameObject);
        boss.childSkeleton_2.gameObject.SetActive(false);
        // Parented to the ski car at x offset 4, so this fall point moves with the car.
        boss.fallPosition = Obj("FallPosition", lv.Bandit, 4, 0).transform;
        bandit.banditBoss = boss;
        lv.Boss = boss.gameObject;

        for (int i = 0; i < 3; i++)
        {
            var fry = Bandit<ThirdBanditFry>("Fry" + i, 100 + i * 60, 0, out var skeleton);
            fry.childSkeleton = skeleton;
            fry.fingertip = FingerTip(fry.gameObject);
            lv.Fry.Add(fry.gameObject);
        }

        // props: the snowy ground (layer 8) under the track, then each prop along it
        var ground = Solid("Ground", null, 250, -1);
        // Level 5's seabed also uses layer 8 but gets no tag.
        ground.tag = "Terrain";
        ground.layer = 8;

        var snow = Trigger("SnowArea", null, 30, 0).AddComponent<SnowParticleEvent>();
        // The snow particles are a child of the trigger at x = 30.
        snow.myPS = Particles("Snow", snow.gameObject);

        var snowman = Trigger("Snowman", null, 90, 0).AddComponent<Snowman>();
        snowman._SA = Skeleton("SnowmanBody", snowman.gameObject);
        snowman._SA.enabled = false;

        var ballFall = Obj("SnowBallFall", null, 110, 6).AddComponent<SnowBallFall>();
        // The trigger is unparented at x = 105, five units before the drop point at (110, 6).
        ballFall.m_Trigger = Trigger("SnowBallTrigger", null, 105, 0);
        ballFall.delay = 0.5f;
        // One prefab, with a sprite renderer, collider, body and a Splash child, serves as the
        // snowball to clone.
        ballFall.cloneBall = Prefab("SnowBall");
        ballFall.cloneBall.AddComponent<SpriteRenderer>();
        ballFall.cloneBall.AddComponent<CircleCollider2D>();
        ballFall.cloneBall.AddComponent<Rigidbody2D>();
        Particles("Splash", ballFall.cloneBall);

        var smallBalls = Obj("SmallSnowBall", null, 130, 8).AddComponent<SmallSnowBall>();
        smallBalls.fallTrigger = Trigger("SmallSnowBallTrigger", null, 130, 0);
        // Four balls, all at the holder's origin, each with a collider, a body and its own Splash
        // particles as snowPS.
        smallBalls.snowBalls = Many(4, i =>
        {
            var ball = Sprite("SmallBall" + i, smallBalls.gameObject, 0, 0, false);
            ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<SmallSnowBallItem>().snowPS = Particles("Splash", ball);
            return ball;
        });

        var telpher = Obj("Telpher", null, 250, 0).AddComponent<Telpher>();
        // The box and the telpher share the origin at x = 250. The side triggers sit at 244 and
        // (266, 10). The front and back triggers (±2) and obstacles (±3) are on the box, so they
        // move with it.
        var box = telpher.telpherBox = Sprite("TelpherBox", telpher.gameObject);
        telpher.leftTrigger = Trigger("TelpherLeft", telpher.gameObject, -6, 0);
        telpher.frontTrigger = Trigger("TelpherFront", box, 2, 0, false);
        telpher.backTriger = Trigger("TelpherBack", box, -2, 0, false);
        telpher.rightTrigger = Trigger("TelpherRight", telpher.gameObject, 16, 10, false);
        telpher.frontObstacle = Solid("TelpherFrontObstacle", box, 3, 0);
        telpher.backObstacle = Solid("TelpherBackObstacle", box, -3, 0);
        // Inactive, so Host gives it no contacts until it is activated, since LiveCollider checks
        // activeInHierarchy.
        telpher.backObstacle.SetActive(false);
        telpher.cameraPoint = Obj("TelpherCameraPoint", telpher.gameObject, 5, 5).transform;

        var ring = Obj("RingRoad", null, 300, 0).AddComponent<RingRoad>();
        // The ring triggers sit at x = 292, 300, (300, 8) and 308.
        ring.startTrigger = Trigger("RingStart", ring.gameObject, -8, 0);
        ring.trigger_1 = Trigger("RingTrigger1", ring.gameObject, 0, 0);
        ring.trigger_2 = Trigger("RingTrigger2", ring.gameObject, 0, 8, false);
        ring.endTrigger = Trigger("RingEnd", ring.gameObject, 8, 0);
        ring.frontTerrain = Sprite("RingFrontTerrain", ring.gameObject, 0, 4);
        ring.frontTerrain.AddComponent<BoxCollider2D>();
        ring.backTerrain = Sprite("RingBackTerrain", ring.gameObject, 0, 4);
        // Both terrains share one spot; the front collider is solid and the back one is a trigger.
        ring.backTerrain.AddComponent<BoxCollider2D>().isTrigger = true;

        var trace = Trigger("SnowTrace", null, 350, 0).AddComponent<SnowTrace>();
        trace.traceBack = Sprite("TraceBack", trace.gameObject, 0, 0, false);
        trace.traceFront = Sprite("TraceFront", trace.gameObject, 0, 0, false);
        trace.traceFace = Sprite("TraceFace", trace.gameObject, 0, 0, false);
        // The back and front traces start with zero height; the face keeps its scale.
        trace.traceBack.transform.localScale = trace.traceFront.transform.localScale = new Vector3(1, 0, 1);

        var wall = Solid("CarryWall", null, 400, 1);
        wall.AddComponent<SpriteRenderer>();
        // The wall's trigger sits two units back and one down, at (398, 0).
        wall.AddComponent<CarryWall>().m_Trigger = Trigger("CarryWallTrigger", wall, -2, -1);
    }

    /// <summary>
    /// The bandit snowmobile: three show points, its triggers, the gem bag with its gem prefabs, the
    /// glass and the snow spray. No joints here: the wheel body is its own body.
    /// </summary>
    static BanditSkiCar MakeBanditSkiCar(Level lv, float x)
    {
        lv.Bandit = Solid("BanditSkiCar", null, x, 0);
        lv.Bandit.AddComponent<Animator>();
        var car = lv.Bandit.AddComponent<BanditSkiCar>();
        // The ski car's own Rigidbody2D is its wheel body; the wheels below are plain objects with
        // no bodies.
        car.wheelBody = lv.Bandit.AddComponent<Rigidbody2D>();
        lv.Inductor = Obj("Inductor", lv.Bandit);
        lv.Inductor.AddComponent<CircleCollider2D>().isTrigger = true;
        lv.Body = Trigger("BodyTrigger", lv.Bandit);
        car.inductorTrigger = lv.Inductor;
        car.bodyTrigger = lv.Body;
        // Four body sprites at the car's origin; the flag is true for Body0 only.
        car.bodySprite = Many(4, i => Sprite("Body" + i, lv.Bandit, 0, 0, i == 0));
        car.frontWheel = Obj("FrontWheel", lv.Bandit, 1, -0.5f);
        car.backWheel = Obj("BackWheel", lv.Bandit, -1, -0.5f);
        car.carCOM = Obj("COM", lv.Bandit, 0, -0.3f).transform;
        car.snowPs = Particles("SnowPS", lv.Bandit);
        car.snowTrigger = Trigger("SnowTrigger", lv.Bandit, 0, -0.8f);
        car.showPointPosition = Points("ShowPoint", x, x + 80, x + 160);
        car.showPointTrigger = Trigger("ShowPointTrigger", null, x + 30, 0);
        car.gemBag = Obj("GemBag", lv.Bandit, -1, 1).transform;
        // Three gem prefabs, each with a renderer and a body; the GemBag transform at (-1, 1) is
        // held separately.
        car.gems = Many(3, i =>
        {
            var gem = Prefab("Gem" + i);
            gem.AddComponent<SpriteRenderer>();
            gem.AddComponent<Rigidbody2D>();
            return gem;
        });
        car.glass = Sprite("Glass", lv.Bandit, 0.5f, 1);
        car.glassParticle = Particles("GlassPS", lv.Bandit);
        // The BanditView child that PlayLevel looks up by name.
        car.vr = Sprite("BanditView", lv.Bandit);
        return car;
    }
}
