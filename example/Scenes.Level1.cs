// Level 1 (e_1): the bank car chase, with balloons, beans, a coin box, falling stones, clouds and a
// camera shake.
using UnityEngine;

public static partial class Scenes
{
    static void Level1()
    {
        // Player.PlayLevel reads the level back from Current, so Current is set before anything is
        // built. The fields filled on lv here (Police, Bandit, Inductor, Body, Boss, Fry) are the
        // objects PlayLevel taps and rams.
        var lv = Current = new Level();
        // Built before the scene manager because the assignments below read lv.Police.
        MakePoliceCar(lv);

        var manage = Obj("SceneManage").AddComponent<FirstSceneManage>();
        manage.bankAnim = Skeleton("Bank", null, 5, 3);
        manage.robberAnim = Robbers(3, 5);
        manage.m_Camera = lv.Camera;
        manage.m_policeCar = lv.Police;
        manage.guideButton = lv.Guide;
        manage.startFollowTrigger = lv.StartFollow;
        manage.systemMoveTrigger = lv.SystemMove;
        manage.endFollowTrigger = lv.EndFollow;
        manage.limitCollider = Limit();
        manage.vr = Sprite("BankView", null, 5, 3);
        manage.m_Materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };

        // With x = 60 the show points fall at 60, 140 and 220, and the show point trigger at 90.
        var bandit = MakeBanditCar(lv, 60);
        var boss = Bandit<FirstBanditBoss>("Boss", 0, 0, out var bossSkeleton);
        // With worldPositionStays false, the boss's (0, 0) becomes local to the car, so it sits at
        // the car's origin and moves with it.
        boss.transform.SetParent(bandit.transform, false);
        boss.childSkeleton = bossSkeleton;
        // Unparented, so this fall point stays at (0, 0) while the car moves; the other levels
        // place it differently.
        boss.fallPosition = Obj("FallPosition", null, 0, 0).transform;
        bandit.banditBoss_1 = boss;
        // PlayLevel taps this object after the third ram.
        lv.Boss = boss.gameObject;

        for (int i = 0; i < 3; i++)
        {
            // The three fry stand at x = 100, 160 and 220, and PlayLevel taps them in list order,
            // waiting 2 seconds after each.
            var fry = Bandit<FirstBanditFry>("Fry" + i, 100 + i * 60, 0, out var skeleton);
            // Each fry gets its own character value: 0, 1 and 2.
            fry._Character = (FirstBanditFry.Character)i;
            fry.childSkeleton = skeleton;
            fry.fingertip = FingerTip(fry.gameObject);
            lv.Fry.Add(fry.gameObject);
        }

        // props
        var balloon = Obj("Balloon", null, 40, 4).AddComponent<Balloon>();
        balloon.m_Trigger = Trigger("BalloonTrigger", balloon.gameObject);
        balloon.balloon = Obj("BalloonBody", balloon.gameObject, 0, 2);
        // The hinge, collider and body go on BalloonBody, two units above the balloon; the sprite
        // made next is its child.
        balloon.balloon.AddComponent<HingeJoint2D>();
        balloon.balloon.AddComponent<CircleCollider2D>();
        balloon.balloon.AddComponent<Rigidbody2D>();
        balloon.balloonSprite = Sprite("BalloonSprite", balloon.balloon).GetComponent<SpriteRenderer>();
        balloon.balloonSprite.gameObject.AddComponent<Animator>().enabled = false;
        balloon.balloonSprite.gameObject.AddComponent<CircleCollider2D>();
        balloon.balloonColor = Color.red;

        var beans = Obj("Beans", null, 130).AddComponent<Beans>();
        beans.trigger_1 = Trigger("BeansIn", beans.gameObject);
        beans.trigger_2 = Trigger("BeansOut", beans.gameObject, 20, 0, false);
        beans.beansPS = Particles("BeansPS", beans.gameObject);
        beans.vr = Sprite("BeansView", beans.gameObject);

        var box = Solid("CoinBox", null, 150, 1).AddComponent<CoinBox>();
        box.boxHead = Sprite("BoxHead", box.gameObject, 0, 1, false);
        // One CoinEffect prefab is shared by all three coins.
        var coinEffect = Prefab("CoinEffect");
        box.myCoins = Many(3, i =>
        {
            var coin = Obj("Coin" + i, box.gameObject, i * 0.5f, 0).AddComponent<Coin>();
            Sprite("CoinSprite", coin.gameObject).AddComponent<Animator>().enabled = false;
            coin.effect = coinEffect;
            return coin;
        });

        var stones = Trigger("DropStone", null, 200, 0).AddComponent<DropStone>();
        stones.dropDelay = 0.5f;
        stones.afterSclae = 1.1f;
        // Three stones at offsets 0, 1 and 2, one unit down, each with a box collider and a static
        // body.
        stones.stones = Many(3, i =>
        {
            var stone = Sprite("Stone" + i, stones.gameObject, i, -1);
            stone.AddComponent<BoxCollider2D>();
            stone.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            return stone;
        });

        var clouds = Obj("Clouds", null, 0, 8).AddComponent<Cloud>();
        clouds.minX = -30;
        clouds.maxX = 30;
        // The clouds start at x = -20, 0 and 20, inside the minX to maxX range of -30 to 30.
        clouds.clouds = Many(3, i => Sprite("Cloud" + i, clouds.gameObject, -20 + i * 20, 0).transform);

        // No field holds this trigger; it stands at x = 220, where the third fry is.
        Trigger("ShakeTrigger", null, 220, 0);
    }

    /// <summary>
    /// The police car of levels 1 and 2; with no joints here its wheels drive through its own body.
    /// </summary>
    static void MakePoliceCar(Level lv)
    {
        var car = Vehicle<PoliceCar>(lv, 0, 400);
        car.wheelBody = lv.Police.GetComponent<Rigidbody2D>();
        // transform.Find returns null when Vehicle made no child named COM, and carCOM is then
        // null.
        car.carCOM = lv.Police.transform.Find("COM");
        car.frontWheel = Obj("FrontWheel", lv.Police, 1, -0.5f);
        car.backWheel = Obj("BackWheel", lv.Police, -1, -0.5f);
    }

    /// <summary>
    /// The bandit car of levels 1 and 2: three show points, its triggers, wheels, loot and glass.
    /// </summary>
    static BanditCar MakeBanditCar(Level lv, float x)
    {
        // lv.Bandit is set first because every part below is parented to it.
        lv.Bandit = Solid("BanditCar", null, x, 0);
        var body = lv.Bandit.AddComponent<Rigidbody2D>();
        var car = lv.Bandit.AddComponent<BanditCar>();
        lv.Inductor = Obj("Inductor", lv.Bandit);
        // A trigger circle collider, so Host.Enter finds a live collider here when PlayLevel rams.
        lv.Inductor.AddComponent<CircleCollider2D>().isTrigger = true;
        lv.Body = Trigger("BodyTrigger", lv.Bandit);
        car.inductorTrigger = lv.Inductor;
        car.bodyTrigger = lv.Body;
        car.bodySprite = Many(4, i => Sprite("Body" + i, lv.Bandit, 0, 0, i == 0));
        // Unlike the police car's wheels, these wheels get their own Rigidbody2D.
        car.frontWheel = Obj("FrontWheel", lv.Bandit, 1, -0.5f).AddComponent<Rigidbody2D>();
        car.backWheel = Obj("BackWheel", lv.Bandit, -1, -0.5f).AddComponent<Rigidbody2D>();
        car.carCOM = Obj("COM", lv.Bandit, 0, -0.3f).transform;
        car.showPointPosition = Points("ShowPoint", x, x + 80, x + 160);
        // Unparented at x + 30, so this trigger stays put while the car moves.
        car.showPointTrigger = Trigger("ShowPointTrigger", null, x + 30, 0);
        car.moneyBagBody = Obj("MoneyBag", lv.Bandit, -1, 1).AddComponent<Rigidbody2D>();
        car.moneyParticle = Particles("Money", lv.Bandit);
        car.glassParticle = Particles("Glass", lv.Bandit);
        // PlayLevel finds this child by the name BanditView and shows it during the rams; if no
        // such child existed, .gameObject on the null result would throw.
        car.vr = Sprite("BanditView", lv.Bandit);
        return car;
    }
}
