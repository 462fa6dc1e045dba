/*
 * Builds the Fair scene in code: a camera with a CameraMover and a Player-tagged body, five
 * eye-height viewpoints linked through their compass directions, and characters with one chain of
 * interaction triggers each. It also places the story-event, leaving and start-area objects, and
 * the duck-shooting stall with a gun on the camera. The helpers create every part with Place and
 * Collider and set non-public fields through Wire. Fair is the builder the Game constructor
 * registers for the scene named Fair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Fair scene: the player camera walking between viewpoints, the intro, the characters and their
/// dialogues, the story events, leaving, the start area and the props.
/// </summary>
public partial class Game
{
    /// <summary>
    /// This is a field initializer, so every Game construction reads GameStory.json, whichever
    /// scene comes first, and a missing file makes File.ReadAllText throw before any scene is
    /// registered.
    /// </summary>
    readonly TextAsset gameStory = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameStory.json")));

    /// <summary>A viewpoint at eye height with four directions: north, east, south and west.</summary>
    static PointProperties Point(string name, int index, float x, float z)
    {
        var point = Place(name, x, 1.6f, z).AddComponent<PointProperties>();
        point.PointIndex = index;
        point.dirs = new DirectionProperties[4];
        for (int i = 0; i < 4; i++)
        {
            // Each child sits at the point's own position and is named by its direction letter,
            // e.g. "Entrance N". Yaw 90 * i makes i = 1 face +x (east) and i = 2 face −z (south),
            // which is the way back from Crossroads to Entrance.
            point.dirs[i] = Place(name + " " + "NESW"[i], x, 1.6f, z, point.transform).AddComponent<DirectionProperties>();
            point.dirs[i].transform.rotation = Quaternion.Euler(0, 90 * i, 0);
        }
        return point;
    }

    static SphereCollider Collider(GameObject on, float radius, bool isTrigger = false)
    {
        var collider = on.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>A character with one dialogue canvas, standing at (x, z) by each viewpoint in turn, with a trigger at each.</summary>
    static GameObject Character(string name, GameObject responsePrefab, params (PointProperties point, float x, float z)[] stands)
    {
        // The character starts at its first stand, so stands needs at least one entry or stands[0]
        // throws. Its solid 0.5 sphere is separate from the radius-1 triggers placed at the
        // viewpoints.
        var character = Place(name, stands[0].x, 1.6f, stands[0].z).AddComponent<CharacterProperties>();
        Collider(character.gameObject, 0.5f);
        var canvas = new GameObject(name + " Dialogue", typeof(RectTransform));
        var presenter = canvas.AddComponent<DialoguePresenter>();
        presenter.inkKnotName = name;
        presenter.characterText = Label(canvas.transform, "", name + " Line");
        presenter.responsesPanel = (RectTransform)new GameObject(name + " Responses", typeof(RectTransform)).transform;
        presenter.responsesPanel.SetParent(canvas.transform, false);
        presenter.UiButtonPrefab = responsePrefab;
        canvas.SetActive(false);

        // Index 0 of characterPositions is a Void spot at y −100. The loop then puts stand i's
        // spot at index i, the same number as that stand's interactionNumber.
        var positions = new List<Transform> { Place(name + " Void", 0, -100, 0).transform };
        Interacter next = null;
        // The loop runs from the last stand back so that each Interacter can point to the one
        // after it. For AnxiousBorka, i = 1 makes Interaction 2 at Entrance with next null and
        // moveToVoid true. Then i = 0 makes Interaction 1 at Crossroads with nextInteraction =
        // Interaction 2.
        for (int i = stands.Length - 1; i >= 0; i--)
        {
            Vector3 at = stands[i].point.transform.position;
            var interacter = Place($"{name} Interaction {i + 1}", at.x, at.y, at.z).AddComponent<Interacter>();
            Collider(interacter.gameObject, 1, true);
            interacter.DialogueCanvas = canvas;
            interacter.CharP = character;
            interacter.interactionNumber = i + 1;
            interacter.nextInteraction = next;
            interacter.moveToVoid = next == null;
            next = interacter;
            var spot = Place($"{name} Spot {i + 1}", stands[i].x, 1.6f, stands[i].z).transform;
            // Spot and viewpoint are both at height 1.6, so the spot faces its viewpoint level.
            // Borka's spot 1 at (−3, 1.6, 10) looks along +x at Crossroads (0, 1.6, 10).
            spot.rotation = Quaternion.LookRotation(at - spot.position);
            // Inserting at index 1 while walking backwards leaves the spots in stand order after
            // Void: [Void, spot 1, spot 2].
            positions.Insert(1, spot);
        }
        character.characterPositions = positions.ToArray();
        // After the loop, next is Interaction 1, the head of the chain; Wire sets it by
        // reflection, so currentInteracter need not be public.
        Wire(character, "currentInteracter", next);
        return character.gameObject;
    }

    void Fair()
    {
        var camera = MainCamera(0, 1.6f, 0);
        var mover = camera.AddComponent<CameraMover>();
        var body = Place("Player Body", 0, 1.6f, 0, camera.transform);
        body.tag = "Player";
        Collider(body, 0.3f);

        var entrance = Point("Entrance", 0, 0, 0);
        var crossroads = Point("Crossroads", 1, 0, 10);
        var carousel = Point("Carousel", 2, -8, 18);
        var stall = Point("Stall", 3, 0, 20);
        var tent = Point("Tent", 4, 8, 18);
        // Each direction lists the points it leads to. Entrance north leads to Crossroads;
        // Crossroads north leads to all three far points, east to Stall and Tent, and south back
        // to Entrance. That south move also carries a ForcedNode naming Entrance's index 0.
        // Directions left unset keep their default.
        entrance.dirs[0].accessiblePoints = new[] { crossroads };
        crossroads.dirs[0].accessiblePoints = new[] { carousel, stall, tent };
        crossroads.dirs[1].accessiblePoints = new[] { stall, tent };
        crossroads.dirs[2].accessiblePoints = new[] { entrance };
        crossroads.dirs[2].overridenPoints = new[] { new ForcedNode { PointIndex = 0, YawRotation = 0, OverrideDirection = 0 } };
        foreach (var point in new[] { carousel, stall, tent }) point.dirs[2].accessiblePoints = new[] { crossroads };

        mover.positionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        // Enum.GetNames gives the names in value order, Default through NoEntry, so texture i
        // belongs to CursorType value i. Its name is what the [cursor] line prints when it is set.
        mover.cursorTextures = Enum.GetNames<CursorType>().Select(cursor => new Texture2D(32, 32) { name = cursor }).ToArray();
        mover.startPoint = entrance;
        mover.screenSidePercentage = 0.15f;

        var arrow = Place("Stall Arrow", 3, 1.6f, 0).AddComponent<ArrowButton>();
        Collider(arrow.gameObject, 0.4f);
        arrow.onArrowClicked.AddListener(() => mover.BeginMoveTransform(stall));

        Place("Ink Handler", 0, 0, 0).AddComponent<InkHandler>().GameStory = gameStory;
        var overlay = new GameObject("Intro Overlay", typeof(RectTransform));
        var intro = Place("Intro", 0, 0, 0).AddComponent<IntroScript>();
        intro.PlayerReference = mover;
        intro.overlayRoot = overlay;
        intro.TextMeshPro = Label(overlay.transform, "", "Intro Text");

        var response = Host.Prefab("Response");
        response.AddComponent<Button>();
        Label(response.transform, "", "Response Text");
        // Each tuple is (viewpoint, x, z) for one stand; only AnxiousBorka has two, first by
        // Crossroads and then by Entrance.
        var anxiousBorka = Character("AnxiousBorka", response, (crossroads, -3, 10), (entrance, -3, 0));
        var podvodnik = Character("Podvodnik", response, (carousel, -11, 18));
        Character("Odpadlik", response, (carousel, -8, 21));
        Character("Aristokrat", response, (tent, 11, 18));

        var events = Place("Story Events", 0, 0, 0).AddComponent<GlobalGameEvents>();
        events.AnxiousBorkaGameObjects.Add(anxiousBorka);
        events.PodvodnikGameObjects.Add(podvodnik);
        var ending = Place("Ending", 0, 1.6f, 30);
        // Both fields are set on the events object: endingObject gets the Ending and animator gets
        // its Animator. The Ending is then hidden until something activates it.
        Wire(events, "endingObject", ending, "animator", ending.AddComponent<Animator>());
        ending.SetActive(false);

        var progress = new GameObject("Leave Progress", typeof(RectTransform)).AddComponent<Image>();
        Wire(Place("Leave", 0, 0, 0).AddComponent<HoldToLeave>(), "sceneName", "Menu", "progressImage", progress);
        var startArea = Place("Start Area", 0, 1.6f, 0).AddComponent<MenuHider>();
        Collider(startArea.gameObject, 2, true);
        Wire(startArea, "objects", new List<GameObject> { Place("Title Sign", 0, 3, 4), Place("Controls Sign", 2, 2, 4) });
        Props(-4, 6);
        DuckStall(camera.transform);
    }

    /// <summary>A kind of duck: its prefab, a root with Duck and an Animator and a child target with a collider.</summary>
    static DuckType DuckKind(string name, DuckTypes slots, float weight, float radius)
    {
        var prefab = Host.Prefab(name);
        prefab.AddComponent<Duck>().Ducktype = slots;
        var target = Place("Target", 0, 0, 0, prefab.transform).AddComponent<Target>();
        target.target = prefab;
        target.Animator = prefab.AddComponent<Animator>();
        Collider(target.gameObject, radius);
        var kind = ScriptableObject.CreateInstance<DuckType>();
        kind.name = name;
        kind.prefab = prefab;
        kind.DuckSlotType = slots;
        kind.spawnProbability = weight;
        return kind;
    }

    /// <summary>The duck-shooting stall north of the Stall viewpoint, and the gun on the player camera.</summary>
    static void DuckStall(Transform camera)
    {
        var spawner = Place("Duck Spawner", 0, 0, 26).AddComponent<DuckSpawner>();
        // The 15 points form 3 rows of 5. Row is i / 5 (integer) and column is i % 5, with x =
        // (column − 2) × 0.8, y = 1.2 + row × 0.7 and z = 26. For i = 7, row 1 and column 2 give
        // "Duck Point 1-2" at (0, 1.9, 26). Overall x spans −1.6 to 1.6 and y spans 1.2 to 2.6.
        spawner.dPoints = new Transform[15];
        for (int i = 0; i < 15; i++) spawner.dPoints[i] = Place($"Duck Point {i / 5}-{i % 5}", (i % 5 - 2) * 0.8f, 1.2f + i / 5 * 0.7f, 26, spawner.transform).transform;
        DuckType small = DuckKind("Small Duck", DuckTypes.OneSlot, 1, 0.3f), big = DuckKind("Big Duck", DuckTypes.TwoSlots, 3, 0.5f);
        var levels = Place("Level Manager", 0, 0, 0).AddComponent<LevelManager>();
        levels.spawner = spawner;
        levels.levels.Add(new LevelManager.LevelData { levelName = "Easy", allowedDucks = new List<DuckType> { small, big } });
        levels.levels.Add(new LevelManager.LevelData { levelName = "Hard", allowedDucks = new List<DuckType> { big }, spawnDelayMin = 0.5f, spawnDelayMax = 1, duckSpeed = 4 });
        var bell = Place("Bell", -1, 1, 22).AddComponent<Ring>();
        Collider(bell.gameObject, 0.3f);
        bell.onRingPressed.AddListener(() => levels.StartLevel(0));
        var closed = Place("Closed Sign", 1, 1, 22).AddComponent<ArrowButton>();
        Collider(closed.gameObject, 0.3f);
        closed.onArrowClicked.AddListener(levels.EndLevel);

        // Place sets the world position after parenting, and the camera is at (0, 1.6, 0), so the
        // gun sits 0.3 right, 0.3 below and 0.5 ahead of the eye.
        var gun = Place("Gun", 0.3f, 1.3f, 0.5f, camera).AddComponent<Gun>();
        gun.gameObject.AddComponent<Aiming>();
        gun.bulletSpawnPoint = gun.transform;
        gun.bulletPrefab = Host.Prefab("Bullet");
        gun.bulletPrefab.tag = "Bullet";
        gun.bulletPrefab.AddComponent<Bullet>();
        gun.bulletPrefab.AddComponent<Rigidbody>();
        Collider(gun.bulletPrefab, 0.05f);
    }
}
