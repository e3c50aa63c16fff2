// Level 5 (e_5): undersea in a submarine, with a conch and its pearl, a crab, a cuttlefish, small
// fish, a small boat on the surface, the water surface and seabed, and a coin box.
using UnityEngine;

public static partial class Scenes
{
    static void Level5()
    {
        var lv = Current = new Level();
        var sub = Vehicle<PoliceSubmarine>(lv, 0, 400);
        sub.spiteObject = Sprite("SubmarineSprite", lv.Police);
        sub.boatCOM = lv.Police.transform.Find("COM");
        sub.propellerAnim = Obj("Propeller", lv.Police, -2, 0).AddComponent<Animator>();
        // The propeller's particles are a child of the propeller object, at x offset -2.
        sub.propellerPS = Particles("PropellerPS", sub.propellerAnim.gameObject);
        sub.telescope = Sprite("Telescope", lv.Police, -2.06f, 1);
        // The bottom and surface triggers sit one unit below and one unit above the submarine.
        sub.bottomTrigger = Trigger("BottomTrigger", lv.Police, 0, -1);
        sub.surfaceTrigger = Trigger("SurfaceTrigger", lv.Police, 0, 1);

        var manage = Obj("SceneManage").AddComponent<FifthSceneManage>();
        manage.bankAnim = Skeleton("Bank", null, 5, 3);
        manage.robberAnim = Robbers(5, 5);
        // Five water particle systems here, against four in level 4.
        manage.animWaterParticles = Many(5, i => Particles("AnimWater" + i, manage.gameObject));
        manage.m_Camera = lv.Camera;
        manage.m_PoliceSubmarine = lv.Police;
        manage.guideButton = lv.Guide;
        manage.startFollowTrigger = lv.StartFollow;
        manage.systemMoveTrigger = lv.SystemMove;
        manage.endFollowTrigger = lv.EndFollow;
        manage.limitCollider = Limit();
        // EndPoint is unparented at x = 440.
        manage.endPoint = Obj("EndPoint", null, 440, 0).transform;
        manage.vr = Sprite("BankView", null, 5, 3);
        manage.m_Materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };

        // the bandit submarine, with the boss aboard
        lv.Bandit = Solid("BanditSubmarine", null, 60, 0);
        // Built inline rather than by a helper; the Rigidbody2D keeps its default mass.
        lv.Bandit.AddComponent<Rigidbody2D>();
        var bandit = lv.Bandit.AddComponent<BanditSubmarine>();
        lv.Inductor = Obj("Inductor", lv.Bandit);
        lv.Inductor.AddComponent<CircleCollider2D>().isTrigger = true;
        lv.Body = Trigger("BodyTrigger", lv.Bandit);
        bandit.inductorTrigger = lv.Inductor;
        bandit.bodyTrigger = lv.Body;
        bandit.bodySprite = Many(4, i => Sprite("Body" + i, lv.Bandit, 0, 0, i == 0));
        bandit.submarinePropellerAnim = Obj("Propeller", lv.Bandit, -2, 0).AddComponent<Animator>();
        bandit.submarinePropellerAnim.enabled = false;
        bandit.waterPS = Particles("WaterPS", lv.Bandit);
        // Written out, these equal the helpers' x, x + 80, x + 160 and x + 30 with x = 60.
        bandit.showPointPosition = Points("ShowPoint", 60, 140, 220);
        bandit.showPointTrigger = Trigger("ShowPointTrigger", null, 90, 0);
        bandit.coins = Many(3, i => Sprite("Coin" + i, lv.Bandit, -1 + i, 1));
        bandit.coinParticle = Particles("CoinPS", lv.Bandit);
        bandit.glassParticle = Particles("Glass", lv.Bandit);
        // No field holds this sprite; it is the child that PlayLevel finds by the name BanditView
        // and shows during the rams.
        Sprite("BanditView", lv.Bandit);

        var boss = Bandit<FifthBanditBoss>("Boss", 0, 0, out var bossSkeleton);
        boss.transform.SetParent(lv.Bandit.transform, false);
        // Drive is made under the boss object itself, while childSkeleton_2 is the skeleton from
        // Bandit, which is set inactive below.
        boss.childSkeleton_1 = Skeleton("Drive", boss.gameObject);
        boss.childSkeleton_2 = bossSkeleton;
        bossSkeleton.gameObject.SetActive(false);
        // The fall point sits at the submarine's origin and moves with it.
        boss.fallPosition = Obj("FallPosition", lv.Bandit, 0, 0).transform;
        bandit.banditBoss = boss;
        lv.Boss = boss.gameObject;

        for (int i = 0; i < 3; i++)
        {
            // The fry stand two units down, at x = 100, 160 and 220, with characters 0, 1 and 0
            // from i % 2.
            var fry = Bandit<FifthBanditFry>("Fry" + i, 100 + i * 60, -2, out var skeleton);
            fry._Character = (FifthBanditFry.Character)(i % 2);
            fry.childSkeleton = skeleton;
            fry.fingertip = FingerTip(fry.gameObject);
            lv.Fry.Add(fry.gameObject);
        }

        // props
        Trigger("WaterSurface", null, 200, 12.5f).transform.localScale = new Vector3(500, 1, 1);
        // The seabed at y = -6 is on layer 8, like level 3's ground, and is stretched 500 times
        // along x, as is the water surface at y = 12.5.
        var seabed = Solid("Seabed", null, 200, -6);
        seabed.layer = 8;
        seabed.transform.localScale = new Vector3(500, 1, 1);

        var conch = Trigger("Conch", null, 80, -4).AddComponent<Conch>();
        conch._sa = Skeleton("Shell", conch.gameObject);
        conch.clonePoint = Obj("ClonePoint", conch.gameObject, 0, 0.3f).transform;
        conch.pearl = Prefab("Pearl");
        conch.pearl.AddComponent<Pearl>();
        conch.pearl.AddComponent<Collection>().effect = Prefab("PearlEffect");
        // The pearl's collider and sprite start disabled, so until they are enabled, Host.Tap and
        // the contact calls return false for a pearl.
        conch.pearl.AddComponent<CircleCollider2D>().enabled = false;
        Sprite("PearlSprite", conch.pearl).GetComponent<SpriteRenderer>().enabled = false;

        var crab = Obj("Crab", null, 170, -5).AddComponent<Crab>();
        // The crab body is 3.5 units below the crab, at y = -8.5, below the seabed at -6; both
        // crab triggers sit at the crab's origin.
        crab.m_Crab = Obj("CrabBody", crab.gameObject, 0, -3.5f);
        crab.crabAnim = Skeleton("CrabSkeleton", crab.m_Crab);
        crab.crabAnim.enabled = false;
        crab.showTrigger = Trigger("CrabShow", crab.gameObject);
        crab.lookTrigger = Trigger("CrabLook", crab.gameObject);

        var cuttlefish = Trigger("Cuttlefish", null, 250, 3).AddComponent<Cuttlefish>();
        cuttlefish._SA = Skeleton("CuttlefishSkeleton", cuttlefish.gameObject);
        cuttlefish.inkPS = Particles("Ink", cuttlefish.gameObject);
        cuttlefish.vr = Sprite("CuttlefishView", cuttlefish.gameObject);

        // Three fish at x = 30, 120 and 210, at y = 4, 3 and 2.
        for (int i = 0; i < 3; i++) Sprite("SmallFish" + i, null, 30 + i * 90, 4 - i).AddComponent<SmallFish>();

        // The boat rides at y = 12.5, the water surface's height.
        var boat = Sprite("SmallBoat", null, 120, 12.5f);
        var boatTween = boat.AddComponent<TweenPosition>();
        boatTween.duration = 60;
        // Both tweens start disabled: the boat's runs over 60 seconds, and the oar's in 2-second
        // loops.
        boatTween.enabled = false;
        var smallBoat = boat.AddComponent<SmallBoat>();
        smallBoat.oarTween = Sprite("Oar", boat, -1, 0).AddComponent<TweenRotation>();
        smallBoat.oarTween.duration = 2;
        smallBoat.oarTween.style = UITweener.Style.Loop;
        smallBoat.oarTween.enabled = false;
        smallBoat.waterPS = Particles("BoatWater", boat);
        smallBoat.vr = Sprite("BoatView", boat);
        // smallBoat.player holds the police submarine's transform.
        smallBoat.player = lv.Police.transform;

        var box = Solid("CoinBox", null, 320, -4).AddComponent<CoinBox>();
        box.boxHead = Sprite("BoxHead", box.gameObject, 0, 1, false);
        var coinEffect = Prefab("CoinEffect");
        // Same coin box as level 1, here at (320, -4), with coins named BoxCoin0 to BoxCoin2.
        box.myCoins = Many(3, i =>
        {
            var coin = Obj("BoxCoin" + i, box.gameObject, i * 0.5f, 0).AddComponent<Coin>();
            Sprite("CoinSprite", coin.gameObject).AddComponent<Animator>().enabled = false;
            coin.effect = coinEffect;
            return coin;
        });
    }
}
