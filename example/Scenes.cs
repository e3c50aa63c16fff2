// The host's scene table: what Unity would load from the scene files. Each builder makes just the
// objects that scene's scripts reference, wired as the scene would be. There is no art: sprites,
// skeletons and particles are blank components.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the current level holds, for the player's run and the tests.
/// </summary>
public class Level
{
    /// <summary>
    /// Set by Vehicle: tagged "Police", with a collider, a Rigidbody2D of mass 100, the driver and
    /// the level's own component.
    /// </summary>
    public GameObject Police;
    /// <summary>
    /// Placed by Vehicle from the start and end x: with startX 0 and endX 200 they sit at x 20, 160
    /// and 200.
    /// </summary>
    public GameObject StartFollow, SystemMove, EndFollow;
    public GameObject Bandit, Inductor, Body;
    public GameObject Boss;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<GameObject> Fry = new List<GameObject>();
    public GameObject Home;
    public GameObject Camera;
    /// <summary>
    /// Made inactive by Vehicle, at the origin and not under the vehicle.
    /// </summary>
    public GuideButton Guide;
}

public static partial class Scenes
{
    public static Level Current;

    /// <summary>
    /// The holder every Prefab call shares; made on first use.
    /// </summary>
    static GameObject s_Prefabs;

    /// <summary>
    /// Maps each scene name to the method that builds it; e_1 to e_5 are the five levels.
    /// </summary>
    public static void Register()
    {
        SceneManager.Builders["title"] = Title;
        SceneManager.Builders["select"] = Select;
        SceneManager.Builders["e_1"] = Level1;
        SceneManager.Builders["e_2"] = Level2;
        SceneManager.Builders["e_3"] = Level3;
        SceneManager.Builders["e_4"] = Level4;
        SceneManager.Builders["e_5"] = Level5;
        SceneManager.Builders["e_score"] = Score;
    }

    // ---- building blocks ----

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, x and y below are local to the parent, or world
        // coordinates when there is no parent; z is always 0.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A tappable or touchable object: it has a collider.
    /// </summary>
    public static GameObject Solid(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>
    /// The collider is a trigger, so bodies pass through it instead of colliding; active false
    /// builds it switched off.
    /// </summary>
    public static GameObject Trigger(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = Solid(name, parent, x, y);
        // Finds the BoxCollider2D that Solid added.
        go.GetComponent<Collider2D>().isTrigger = true;
        go.SetActive(active);
        return go;
    }

    public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the SkeletonAnimation, not the GameObject; callers reach the object through its
    /// gameObject.
    /// </summary>
    public static SkeletonAnimation Skeleton(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<SkeletonAnimation>();
    }

    public static ParticleSystem Particles(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// A prefab: a template kept under an inactive holder, so it never runs itself; Instantiate
    /// makes live copies of it.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        // A holder that has been destroyed compares equal to null under Unity's equality, so a new
        // one is made.
        if (s_Prefabs == null)
        {
            s_Prefabs = new GameObject("Prefabs");
            // Its children keep their own active flag but are inactive in the hierarchy, so they
            // get no Awake or Update.
            s_Prefabs.SetActive(false);
        }
        return Obj(name, s_Prefabs);
    }

    /// <summary>
    /// Calls make once for each index from 0 to count - 1, in order; a count of 0 gives an empty
    /// array, and a negative count throws.
    /// </summary>
    public static T[] Many<T>(int count, System.Func<int, T> make)
    {
        var all = new T[count];
        for (int i = 0; i < count; i++) all[i] = make(i);
        return all;
    }

    public static GameObject Camera(float x, float y)
    {
        var go = Obj("Main Camera", null, x, y);
        // Obj left z at 0; the camera moves to z -10 so it sits in front of the sprites at z 0.
        go.transform.position = new Vector3(x, y, -10);
        // The tag is what lets Camera.main find this camera.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return go;
    }

    // ---- parts shared by the levels ----

    /// <summary>
    /// The police vehicle with its driver, bag and centre of mass, the following camera, the guide
    /// hint, the limit collider, the Home button and the three control triggers.
    /// </summary>
    static T Vehicle<T>(Level lv, float startX, float endX) where T : MonoBehaviour
    {
        lv.Police = Solid("Police", null, startX, 0);
        lv.Police.tag = "Police";
        lv.Police.AddComponent<Rigidbody2D>().mass = 100;
        Obj("COM", lv.Police, 0, -0.3f);
        Obj("Package", lv.Police, 0, 1);
        var driver = lv.Police.AddComponent<DinosaurPolice>();
        driver._SA = Skeleton("Dinosaur", lv.Police);

        // The camera starts at (startX, 2, -10), which is the police position (startX, 0, 0) plus
        // the follow offset below.
        var camera = lv.Camera = Camera(startX, 2);
        var follow = camera.AddComponent<Camera2DFollow>();
        follow.trackingTarget = lv.Police.transform;
        // Starts not following.
        follow.isFollow = false;
        follow.offset = new Vector3(0, 2, -10);

        lv.Guide = Sprite("Guide", null, 0, 0, false).AddComponent<GuideButton>();

        lv.StartFollow = Trigger("StartFollowTrigger", null, startX + 20, 0);
        lv.SystemMove = Trigger("SystemMoveTrigger", null, endX - 40, 0);
        lv.EndFollow = Trigger("EndFollowTrigger", null, endX, 0);

        // Lock starts shown and Unlock hidden; a tap on Home goes to the "select" scene.
        lv.Home = Solid("Home", null, -900, 500);
        var home = lv.Home.AddComponent<Home>();
        home._LockSprite = Sprite("Lock", lv.Home);
        home._UnlockSprite = Sprite("Unlock", lv.Home, 0, 0, false);
        home._NextLevel = "select";
        // Added last: AddComponent on an active object runs Awake at once, and by then the camera,
        // guide, triggers and Home already exist.
        return lv.Police.AddComponent<T>();
    }

    static GameObject Limit()
    {
        var limit = Solid("LimitCollider");
        // A solid collider, not a trigger, that starts switched off at the origin.
        limit.SetActive(false);
        return limit;
    }

    /// <summary>
    /// What every bandit has: a body, a tappable child, the handcuffs and the catch effect.
    /// </summary>
    static T Bandit<T>(string name, float x, float y, out SkeletonAnimation skeleton) where T : Bandit
    {
        var go = Solid(name, null, x, y);
        // Kinematic, so the body is moved by script and not pushed by forces or collisions.
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var bandit = go.AddComponent<T>();
        skeleton = Skeleton("Body", go);
        bandit.childObject = skeleton.gameObject;
        // The Body child has its own collider, a separate tap target from the root's.
        bandit.childObject.AddComponent<BoxCollider2D>();
        bandit.handcuffs = Sprite("Handcuffs", go, 0, 2);
        bandit.handcuffsChild = Sprite("Ring", bandit.handcuffs);
        // Each call makes a new CatchEffect template under the inactive holder.
        bandit.effect = Prefab("CatchEffect");
        Particles("Stars", bandit.effect);
        return bandit;
    }

    static FingerTipClick FingerTip(GameObject fry)
    {
        // Placed 1 right and 1 up from the fry's world position; it is not parented, so it does
        // not follow the fry.
        return Sprite("FingerTip", null, fry.transform.position.x + 1, fry.transform.position.y + 1).AddComponent<FingerTipClick>();
    }

    static SkeletonAnimation[] Robbers(int count, float x)
    {
        // Each robber sits under its own seat, seat i at x + i: 3 robbers at x 10 gives seats at
        // 10, 11 and 12.
        return Many(count, i => Skeleton("Robber" + i, Obj("RobberSeat" + i, null, x + i, 0)));
    }

    static Transform[] Points(string name, params float[] xs)
    {
        // One object per x, named name plus its index, at y 0: Points("P", 5, 9) gives P0 at 5 and
        // P1 at 9.
        return Many(xs.Length, i => Obj(name + i, null, xs[i], 0).transform);
    }

    // ---- title, select and score ----

    static void Title()
    {
        var camera = Camera(5, 0);
        var title = camera.AddComponent<TitleManage>();
        // The four titles are children of the camera and start hidden.
        title.m_ChineseTitle = Sprite("TitleCn", camera, 0, 3, false);
        title.m_EnglishTitle = Sprite("TitleEn", camera, 0, 3, false);
        title._JapaneseTitle = Sprite("TitleJa", camera, 0, 3, false);
        title._KoreanTitle = Sprite("TitleKo", camera, 0, 3, false);
        title.m_Button = Solid("Play", camera, 0, -3);

        var police = Solid("PoliceCar", null, 0, 0);
        police.tag = "Police";
        title.m_PoliceCar = police.AddComponent<Rigidbody2D>();
        title.pCarCOM = Obj("COM", police).transform;
        // The bandit car starts 8 units right of the police car and has no collider.
        var bandit = Obj("BanditCar", null, 8, 0);
        title.m_BanditCar = bandit.AddComponent<Rigidbody2D>();
        title.bCarCOM = Obj("COM", bandit).transform;
        title.bossSA = Skeleton("Boss", bandit);

        // Backgrounds sit at camera-local x 0 and 33.7; the terrain triggers are 67.4 apart, twice
        // that width, at x 20 and 87.4.
        for (int i = 0; i < 2; i++)
        {
            Sprite("Background" + i, camera, i * 33.7f, 0).AddComponent<TitleBackground>();
            Trigger("Terrain" + i, null, 20 + i * 67.4f, -2).AddComponent<TitleTerrain>();
        }
        var rope = Obj("Rope", null, 10, 4);
        rope.AddComponent<Rope>();
        // Three segments hang 1 unit apart below the rope, at local y 0, -1 and -2; the movement
        // control is added after them.
        for (int i = 0; i < 3; i++) Obj("Segment" + i, rope, 0, -i).AddComponent<Rigidbody2D>();
        rope.AddComponent<RopeSlefMovementControl>();
        var dragRope = Obj("DragRope", null, 14, 4);
        dragRope.AddComponent<Rope>();
        Obj("Segment0", dragRope).AddComponent<Rigidbody2D>();
        dragRope.AddComponent<DragRopeWithMouse>();
    }

    static void Select()
    {
        Camera(0, 0);
        var select = Obj("Select").AddComponent<SelectManage>();
        // Cars and buttons are numbered from 1 and placed at x -8, -4, 0, 4 and 8; locks 2 to 4
        // sit above cars 2 to 4 and start hidden.
        select.m_Cars = Many(5, i => Sprite("Car" + (i + 1), null, -8 + i * 4, 0).GetComponent<SpriteRenderer>());
        select.m_Buttons = Many(5, i => Solid("Button" + (i + 1), null, -8 + i * 4, -2));
        select.m_Locks = Many(3, i => Sprite("Lock" + (i + 2), null, -4 + i * 4, 1, false));
    }

    static void Score()
    {
        Camera(0, 0);
        var score = Obj("Score").AddComponent<ScoreSceneManages>();
        // Three hidden badges at x -2, 0 and 2.
        score.badge = Many(3, i => Sprite("Badge" + i, null, -2 + i * 2, 3, false));
        // Eight plates at x -7 to 7 in steps of 2, each with five hidden dinosaurs numbered 1 to
        // 5.
        score.dinosaurPlate = Many(8, i =>
        {
            var plate = Sprite("Plate" + i, null, -7 + i * 2, 0).AddComponent<DinosaurPlate>();
            plate.sign = Sprite("Sign", plate.gameObject);
            plate.dinosaurs = Many(5, j => Sprite("Dinosaur" + (j + 1), plate.gameObject, 0, 0, false));
            return plate;
        });
        // Five boss bodies share one spot and all start hidden.
        score.BossBody = Many(5, i => Sprite("Boss" + (i + 1), null, 5, -3, false));
        score.BossShadow = Many(5, i =>
        {
            var shadow = Sprite("BossShadow" + (i + 1), null, 5, -3);
            // The shadows are active but transparent black, with alpha 0.
            shadow.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            return shadow;
        });
        score.cageDoor = Sprite("CageDoor", null, 5, 4);
    }
}
