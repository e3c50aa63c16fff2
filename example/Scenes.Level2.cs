// Level 2 (e_2): the night-time jailbreak car chase, with bats, an eye in the dark, a shooting star
// and a sky that turns to night.
using UnityEngine;

public static partial class Scenes
{
    static void Level2()
    {
        // Same start as level 1: Current is set first, then the shared police car is built, whose
        // lv.Police the manager reads.
        var lv = Current = new Level();
        MakePoliceCar(lv);

        var manage = Obj("SceneManage").AddComponent<SecondSceneManage>();
        manage.prisonAnim = Skeleton("Prison", null, 5, 3);
        manage.prisonAnim.enabled = false;
        manage.robberAnim = Robbers(5, 5);
        // The searchlights fade in, then swing: each is both faded and turned.
        manage.prisonLight = Many(4, i => Sprite("PrisonLight" + (i + 1), manage.prisonAnim.gameObject, -3 + i * 2, 4));
        // The array and the four numbered fields hold the same four sprites, named PrisonLight1 to
        // PrisonLight4 and placed at x = -3, -1, 1 and 3 around the prison.
        manage.prisonLight_1 = manage.prisonLight[0];
        manage.prisonLight_2 = manage.prisonLight[1];
        manage.prisonLight_3 = manage.prisonLight[2];
        manage.prisonLight_4 = manage.prisonLight[3];
        manage.m_Camera = lv.Camera;
        manage.m_policeCar = lv.Police;
        manage.guideButton = lv.Guide;
        manage.startFollowTrigger = lv.StartFollow;
        manage.systemMoveTrigger = lv.SystemMove;
        manage.endFollowTrigger = lv.EndFollow;
        manage.limitCollider = Limit();
        // Here MS_EXP gets an object of its own; level 3 puts it on the manager's object.
        manage.mS_EXP = Obj("MS_EXP").AddComponent<MS_EXP>();
        manage.vr = Sprite("PrisonView", null, 5, 3);
        manage.m_Materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };

        // Same bandit car and show points as level 1: 60, 140 and 220.
        var bandit = MakeBanditCar(lv, 60);
        var boss = Bandit<SecondBanditBoss>("Boss", 0, 0, out var bossSkeleton);
        boss.transform.SetParent(bandit.transform, false);
        boss.childSkeleton_1 = Skeleton("Driving", bossSkeleton.gameObject);
        boss.childSkeleton_2 = Skeleton("Thrown", bossSkeleton.gameObject);
        // The Thrown skeleton starts inactive; Driving stays active.
        boss.childSkeleton_2.gameObject.SetActive(false);
        // Unparented at x = 225, five units past the last show point.
        boss.fallPosition = Obj("FallPosition", null, 225, 0).transform;
        // Level 2 fills banditBoss_2 of the same BanditCar type; level 1 fills banditBoss_1.
        bandit.banditBoss_2 = boss;
        lv.Boss = boss.gameObject;

        for (int i = 0; i < 3; i++)
        {
            var fry = Bandit<SecondBanditFry>("Fry" + i, 100 + i * 60, 0, out var skeleton);
            fry.childSkeleton = skeleton;
            fry.fingertip = FingerTip(fry.gameObject);
            lv.Fry.Add(fry.gameObject);
        }

        // props
        for (int i = 0; i < 3; i++)
        {
            // The bats stand at x = 30, 100 and 170, six units up, with delays of 0, 0.3 and 0.6
            // seconds. Each skeleton starts disabled, and its Bat script holds it.
            var bat = Skeleton("Bat" + i, null, 30 + i * 70, 6);
            bat.enabled = false;
            var batScript = bat.gameObject.AddComponent<Bat>();
            batScript._sa = bat;
            batScript.delay = i * 0.3f;
        }

        var eye = Trigger("SmallEye", null, 120, 2);
        eye.AddComponent<Animator>();
        eye.AddComponent<SmallEye>();

        // The star sprite sits eight units above the trigger, with the trail renderer on the star
        // itself.
        var star = Trigger("ShootingStar", null, 170, 0).AddComponent<ShootingStar>();
        star.star = Sprite("Star", star.gameObject, 0, 8, false);
        star.starTrailRenderer = star.star.AddComponent<TrailRenderer>();

        var sky = Sprite("Sky", lv.Camera, 0, 0);
        sky.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.5f, 0.8f, 1);
        // At x = 80, the sky's target colour is a near-black blue, darker than its starting (0.4,
        // 0.5, 0.8).
        var night = Trigger("SkyColorEvent", null, 80, 0).AddComponent<SkyColorEvent>();
        night.m_Sky = sky;
        night.m_Color = new Color(0.05f, 0.05f, 0.2f, 1);
        night.haveOtherSky = true;
        night.otherSky_1 = Sprite("Stars", sky);
        night.otherSky_2 = Sprite("Moon", sky, 5, 4);
        // The stars and moon are children of the sky and start at alpha 0.
        night.otherSky_1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        night.otherSky_2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }
}
