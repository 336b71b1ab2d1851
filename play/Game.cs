using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: builds in code what Unity's scenes, prefabs and assets would hold, plays
/// typed gamepad lines and tells what the screen would show. Art is blank placeholders.
/// </summary>
public static class Game
{
    public const int PlayerLayer = 8;
    public const int WallLayer = 9;
    public const int BeeLayer = 10;
    public const int VisionLayer = 11;

    static readonly string[] propNames = { "HiveA", "HiveB", "HiveC", "HoneyPot", "HoneyPot_3Pack", "HoneyPot_MultiPack", "Pillard" };

    public static TextMeshPro HoneyLabel { get; private set; }

    /// <summary>Registers the scenes and loads the first one, as the player would at launch.</summary>
    public static void Build(int _seed)
    {
        Engine.Reset(_seed);
        Engine.RegisterScene("Boot", BuildBoot);
        Engine.RegisterScene("Intro", () => { });
        Engine.RegisterScene("MainMenu1", BuildMainMenu);
        Engine.RegisterScene("TheHive", BuildHive);
        Engine.Load("Boot");
        Engine.Step();
    }

    /// <summary>One gamepad line, "FRAMES [NAME[=VALUE]]...", held for its frames.</summary>
    public static void Play(string _line)
    {
        var words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Engine.ClearInputs();
        foreach (var word in words.Skip(1))
        {
            var pair = word.Split('=');
            Engine.SetInput(pair[0], pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1f);
        }
        Engine.Step(int.Parse(words[0]));
    }

    public static string Status()
    {
        var animator = Object.FindObjectOfType<GameController>().GetComponent<Animator>();
        var status = new List<string> { "state=" + Engine.StateOf(animator), "scenes=" + string.Join(",", Engine.LoadedScenes) };
        var roomManager = Object.FindObjectOfType<RoomManager>();
        var room = roomManager != null ? roomManager.CurrentRoom : null;
        var player = Object.FindObjectOfType<PlayerMovement>();
        if (room != null)
        {
            status.Add("room=" + room.Coords);
        }
        if (player != null)
        {
            status.Add($"player={player.transform.position} {AnimationName(player.spineAnimationState)} honey={HoneyLabel.text}");
        }
        foreach (var bee in room != null ? room.GetComponentsInChildren<Abeille>() : new Abeille[0])
        {
            status.Add($"bee={bee.transform.position} {AnimationName(bee.GetComponentInChildren<AbeilleAnimation>().spineAnimationState)}");
        }
        return string.Join(" ", status);
    }

    public static string AnimationName(Spine.AnimationState _state) => _state?.GetCurrent(0)?.Animation.Name ?? "-";

    static void BuildBoot()
    {
        var go = new GameObject("GameController");
        go.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController()
            .State("Intro", ScriptableObject.CreateInstance<OnGameIntro>())
            .State("Init", ScriptableObject.CreateInstance<OnGameInit>())
            .State("MainMenu", ScriptableObject.CreateInstance<OnMainMenu>())
            .State("Game")
            .OnTrigger("Intro", "IntroFinished", "Init")
            .OnTrigger("Init", "GameInitialized", "MainMenu")
            .OnTrigger("MainMenu", "StartGame", "Game");
        go.AddComponent<AudioSource>();
        var music = Engine.Child(go, "Music").AddComponent<AudioSource>();
        go.AddComponent<GameController>().Set("immediateStart", true).Set("menuValidateSfx", Clip("MenuValidate")).Set("musicPlayer", music);
        go.AddComponent<GlobalDispenser>();
        go.AddComponent<InputsController>().Set("playerSlot", PlayerInputSlot.P1).Set("stickThreshold", 0.04f);
    }

    static void BuildMainMenu()
    {
        var go = new GameObject("Lobby");
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new AnimatorController().State("Idle").State("Lobby").OnTrigger("Idle", "Launch", "Lobby");
        go.AddComponent<AnimationLobby_Executor>().Set("animator", animator);
    }

    static void BuildHive()
    {
        var roomsHolder = new GameObject("Rooms").transform;
        var projectileHolder = new GameObject("Projectiles").transform;
        new GameObject("Dispenser").AddComponent<Dispenser>().Set("roomsHolder", roomsHolder).Set("projectileHolder", projectileHolder);
        new GameObject("RoomManager").AddComponent<RoomManager>()
            .Set("roomPrefab", RoomPrefab()).Set("hiveDesign", MakeHiveDesign())
            .Set("startPosition", new Vector2Int(2, 0)).Set("treasureCoordinates", new Vector2Int(2, 2));
        new GameObject("PlayerController").AddComponent<PlayerController>()
            .Set("playerPrefab", PlayerPrefab()).Set("playerHolder", new GameObject("Players").transform);
        var camera = Engine.Child(new GameObject("CameraRig"), "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraRoomTracker>();
        var ui = new GameObject("HoneyUI");
        HoneyLabel = Engine.Child(ui, "HoneyLabel").AddComponent<TextMeshPro>();
        ui.AddComponent<HoneyUIManager>().Set("honeyLabel", HoneyLabel);
        var particles = new GameObject("Particles");
        particles.AddComponent<ParticleManager>().Set("shootCollisionParticles", Engine.Child(particles, "ShootCollision").AddComponent<ParticleSystem>());
        var baker = new GameObject("NavigationBaker");
        var navigationBaker = baker.AddComponent<NavigationBaker>();
        navigationBaker.surfaces = new[] { baker.AddComponent<NavMeshSurface>() };
        navigationBaker.objectsToRotate = new[] { Engine.Child(baker, "Fan A").transform, Engine.Child(baker, "Fan B").transform };
    }

    /// <summary>The world direction from a room's centre toward its neighbour in _direction.</summary>
    public static Vector3 Outward(HexDirection _direction)
    {
        var evenRow = new Vector2Int(2, 2);
        return ((evenRow + _direction.ToVector2Int(false)).ToWorldPosition() - evenRow.ToWorldPosition()).normalized;
    }

    static Room RoomPrefab()
    {
        var room = Engine.Template("Room");
        var doors = new List<Door>();
        foreach (HexDirection direction in Enum.GetValues(typeof(HexDirection)))
        {
            var door = Engine.Child(room, "Door " + direction);
            door.transform.localPosition = Outward(direction) * 26f + Vector3.up * 0.85f;
            door.transform.localRotation = Quaternion.LookRotation(Outward(direction));
            Trigger(door, 2f);
            doors.Add(door.AddComponent<Door>().Set("hexDirection", direction));
        }
        var indicator = Engine.Child(room, "Indicator").AddComponent<TextMeshPro>();
        var meshes = new List<RoomMesh>();
        foreach (RoomMeshType type in Enum.GetValues(typeof(RoomMeshType)))
        {
            var mesh = Engine.Child(room, "Mesh " + type);
            meshes.Add(mesh.AddComponent<RoomMesh>());
            meshes.Last().roomMeshType = type;
        }
        var ia = Engine.Child(room, "IA");
        ia.AddComponent<IAManager>().prefab_Abeille = BeePrefab();
        var wall = Engine.Template("Mur");
        wall.layer = WallLayer;
        wall.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 1f);
        room.AddComponent<RoomBuilder>()
            .Set("wallHolder", Engine.Child(room, "Walls").transform)
            .Set("pathNodesHolder", Engine.Child(ia, "PathNodes").transform)
            .Set("HoneySourceHolder", Engine.Child(room, "HoneySources").transform)
            .Set("decoSourceHolder", Engine.Child(room, "Deco").transform)
            .Set("sourceMielPrefab", SourceMielPrefab())
            .Set("murPrefab", wall.AddComponent<Mur>())
            .Set("pathNodePrefab", Engine.Template("PathNode").AddComponent<PathNode>())
            .Set("props", propNames.Select(Engine.Template).ToArray());
        return room.AddComponent<Room>().Set("doors", doors.ToArray()).Set("roomIndicator", indicator).Set("roomMesh", meshes);
    }

    static SourceMiel SourceMielPrefab()
    {
        var source = Engine.Template("SourceMiel");
        Trigger(source, 2f);
        source.AddComponent<AudioSource>();
        source.AddComponent<Animator>();
        Engine.Child(source, "Back").AddComponent<Image>();
        Engine.Child(source, "Fill").AddComponent<Image>().fillAmount = 0f;
        return source.AddComponent<SourceMiel>().Set("honeyCollected", Clip("HoneyCollected"));
    }

    static Player PlayerPrefab()
    {
        var player = Engine.Template("Player");
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>().radius = 0.5f;
        player.AddComponent<AudioSource>();
        var visual = Engine.Child(player, "Visual");
        visual.AddComponent<SkeletonAnimation>();
        var gun = Engine.Child(player, "Gun");
        var gunVisual = Engine.Child(gun, "GunVisual");
        gunVisual.AddComponent<SkeletonAnimation>();
        var muzzle = Engine.Child(gun, "Muzzle");
        muzzle.transform.localPosition = new Vector3(1.5f, 0f, 0f);
        var projectile = Engine.Template("Projectile");
        var movement = player.AddComponent<PlayerMovement>().Set("playerSpeed", 10f).Set("mirrorRef", visual.transform);
        foreach (var state in new[] { "die", "idle", "walk" })
        {
            foreach (var level in new[] { "Full", "Medium", "Empty" })
            {
                movement.Set(state + "Anim" + level, state + "_" + level.ToLowerInvariant());
            }
        }
        player.AddComponent<PlayerWeapon>()
            .Set("gun", gun.AddComponent<Gun>().Set("muzzle", muzzle.transform).Set("shootAnim", "shoot"))
            .Set("projectilePrefab", projectile.AddComponent<Projectile>().Set("layerMask", Mask(BeeLayer, WallLayer)).Set("projectileSpeed", 30f))
            .Set("mirrorRef", gunVisual.transform)
            .Set("gunShootSfx", new List<AudioClip> { Clip("Shoot1"), Clip("Shoot2"), Clip("Shoot3") });
        player.AddComponent<JoystickControl>().Set("controlsAreActive", true);
        return player.AddComponent<Player>();
    }

    static GameObject BeePrefab()
    {
        var bee = Engine.Template("Abeille");
        bee.AddComponent<Rigidbody>();
        bee.AddComponent<NavMeshAgent>();
        bee.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController()
            .State("Patrouille")
            .State("Detection", ScriptableObject.CreateInstance<OnDetection>())
            .State("Poursuite", ScriptableObject.CreateInstance<OnPoursuite>())
            .State("Dead")
            .OnTrigger(null, "Die", "Dead")
            .OnTrigger("Patrouille", "Attaque", "Detection")
            .After("Detection", 0.5f, "Poursuite")
            .After("Poursuite", 3f, "Patrouille");
        bee.AddComponent<AudioSource>();
        var body = Engine.Child(bee, "Body");
        body.layer = BeeLayer;
        body.AddComponent<MeshCollider>().Set("sphere", 1f);
        var vision = Engine.Child(bee, "Vision");
        vision.layer = VisionLayer;
        vision.AddComponent<MeshCollider>().Set("sphere", 12f).isTrigger = true;
        Engine.Child(bee, "Light").AddComponent<Light>();
        var visual = Engine.Child(bee, "Visual");
        visual.AddComponent<SkeletonAnimation>();
        visual.AddComponent<AbeilleAnimation>().Set("mirrorRef", visual.transform)
            .Set("dieAnim", "die").Set("walkAnim", "walk").Set("hurtAnim", "hurt").Set("zapAnim", "zap").Set("attackAnim", "attack");
        var target = Engine.Template("Target");
        target.transform.position = Vector3.up;
        Trigger(target, 0.1f);
        var abeille = bee.AddComponent<Abeille>().Set("rotationReference", visual.transform)
            .Set("beezDeathsSfx", new List<AudioClip> { Clip("BeeDeath1"), Clip("BeeDeath2") });
        abeille.layerVision = Mask(PlayerLayer, WallLayer);
        abeille.prefab_Target = target;
        return bee;
    }

    static HiveDesign MakeHiveDesign()
    {
        var rooms = new List<RoomData>();
        var coords = new[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(3, 0), new Vector2Int(1, 1), new Vector2Int(2, 1), new Vector2Int(2, 2) };
        for (int i = 0; i < coords.Length; i++)
        {
            var behaviour = i % 2 == 0 ? MovementBehaviour.Aleatoire : MovementBehaviour.Ronde;
            rooms.Add(new RoomData { roomCoords = coords[i], beezBehaviourInRoom = behaviour, roomDefinition = MakeRoomDefinition((RoomMeshType)(i % 3)) });
        }
        return ScriptableObject.CreateInstance<HiveDesign>().Set("roomsData", rooms);
    }

    static RoomDefinition MakeRoomDefinition(RoomMeshType _meshType)
    {
        var definition = ScriptableObject.CreateInstance<RoomDefinition>();
        definition.roomMeshType = _meshType;
        definition.roomAssets = new List<RoomAsset>
        {
            Asset("Prefabs/Mur", new Vector3(0f, 1f, -14f)),
            Asset("Prefabs/Mur", new Vector3(-14f, 1f, 12f)),
            Asset("Prefabs/PathNode", new Vector3(-8f, 1f, 0f)),
            Asset("Prefabs/PathNode", new Vector3(8f, 1f, 0f)),
            Asset("Prefabs/PathNode", new Vector3(0f, 1f, 8f)),
            Asset("Prefabs/SourceMiel", new Vector3(10f, 0.85f, 10f)),
            Asset("Props/" + propNames[(int)_meshType], new Vector3(-18f, 0f, -8f)),
            Asset("Props/" + propNames[4 + (int)_meshType], new Vector3(18f, 0f, -8f)),
        };
        return definition;
    }

    static RoomAsset Asset(string _prefabPath, Vector3 _position) => new RoomAsset(_prefabPath, _position, Quaternion.identity, Vector3.one);

    static void Trigger(GameObject _go, float _radius)
    {
        var collider = _go.AddComponent<SphereCollider>();
        collider.radius = _radius;
        collider.isTrigger = true;
    }

    static LayerMask Mask(params int[] _layers) => _layers.Sum(l => 1 << l);

    static AudioClip Clip(string _name) => new AudioClip { name = _name };
}
