/*
 * Plays the hive with scripted input and checks the bees: staggered spawning and patrols along
 * each room's PathNode objects, chasing the player once it is seen, a contact that kills both, a
 * wall blocking sight, the Ronde patrol order, and the asset type RoomAsset derives from a prefab
 * path. The game tests start from Hive.Enter and advance frames through Game.Play, so each check
 * reads state between batches of frames.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using StandIn;
using UnityEngine;
using Xunit;

public class BeeTests
{
    /// <summary>
    /// Reads the animation from the Spine state on the bee's child AbeilleAnimation rather than
    /// from the bee's own object.
    /// </summary>
    static string Animation(Abeille _bee) => Game.AnimationName(_bee.GetComponentInChildren<AbeilleAnimation>().spineAnimationState);

    static Abeille Nearest(Vector3 _position) => Hive.Current.GetComponentsInChildren<Abeille>().OrderBy(b => Vector3.Distance(b.transform.position, _position)).First();

    [Fact]
    public void EveryRoomButTheStartSpawnsBeesThatPatrolItsPathNodes()
    {
        Hive.Enter();
        var spawns = Hive.Coords.ToDictionary(c => c, c => new List<int>());
        var visited = new Dictionary<Abeille, HashSet<PathNode>>();
        for (int frame = 0; frame < 600; frame++)
        {
            Game.Play("1");
            foreach (var coords in Hive.Coords)
            {
                var room = Hive.Room(coords);
                var nodes = room.GetComponentsInChildren<PathNode>();
                // A bee not seen before counts as spawned on this frame and must start within 0.2
                // of the room's first PathNode.
                foreach (var bee in room.GetComponentsInChildren<Abeille>().Where(b => !visited.ContainsKey(b)))
                {
                    spawns[coords].Add(Time.frameCount);
                    visited[bee] = new HashSet<PathNode>();
                    Assert.True(Vector3.Distance(nodes[0].transform.position, bee.transform.position) < 0.2f);
                }
                foreach (var bee in room.GetComponentsInChildren<Abeille>())
                {
                    // Nodes within 1.2 of the bee count as reached; at least two per bee shows
                    // that it moved between nodes.
                    visited[bee].UnionWith(nodes.Where(n => Vector3.Distance(n.transform.position, bee.transform.position) < 1.2f));
                }
            }
        }
        Assert.Empty(spawns[new Vector2Int(2, 0)]);
        foreach (var coords in Hive.Coords.Where(c => c != new Vector2Int(2, 0)))
        {
            // Spawn counts match IAManager.nbAbeille, stay between one and three, and come exactly
            // 25 frames apart: spawns on frames 40, 65 and 90 give the pairs 25 and 25.
            Assert.Equal(Hive.Room(coords).GetComponentInChildren<IAManager>().nbAbeille, spawns[coords].Count);
            Assert.InRange(spawns[coords].Count, 1, 3);
            Assert.All(spawns[coords].Skip(1).Zip(spawns[coords]), pair => Assert.Equal(25, pair.First - pair.Second));
        }
        Assert.All(visited.Values, nodes => Assert.True(nodes.Count >= 2));
        Assert.All(visited.Keys, bee => Assert.Contains(bee.GetComponentInChildren<SkeletonAnimation>().skeleton.Skin.Name, new[] { "Dumb", "Happy" }));
        Assert.All(visited.Keys, bee => Assert.Equal("walk", Animation(bee)));
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void ABeeThatSeesThePlayerChasesAndTouchingKillsBoth()
    {
        Hive.Enter();
        var player = Hive.Player;
        var killed = new List<Abeille>();
        // The death event is static, so the finally block removes this handler before later tests
        // run.
        Abeille.OnAbeilleMorte onDeath = killed.Add;
        Abeille.OnAbeilleMort += onDeath;
        var colours = new List<Color>();
        var animations = new HashSet<string>();
        try
        {
            // After the player walks into room (3,0), each frame steers toward the nearest bee
            // until one dies or 400 frames pass.
            Game.Play("118 LeftStickH_P1=1");
            for (int i = 0; i < 400 && killed.Count == 0; i++)
            {
                var bee = Nearest(player.transform.position);
                Game.Play("1 " + Pad.Stick("LeftStick", bee.transform.position - player.transform.position));
                var light = bee.transform.GetChild(2).GetComponent<Light>();
                colours.Add(light.color);
                animations.Add(Animation(bee));
            }
        }
        finally
        {
            Abeille.OnAbeilleMort -= onDeath;
        }
        // In order of first appearance, the bee's light must go white, then yellow, then red.
        Assert.Equal(new[] { Color.white, Color.yellow, Color.red }, colours.Distinct().Take(3));
        Assert.Contains("attack", animations);
        // Single fails unless exactly one bee died from the contact.
        var dead = killed.Single();
        Assert.Equal("die_empty", Game.AnimationName(player.GetComponent<PlayerMovement>().spineAnimationState));
        Assert.StartsWith("BeeDeath", dead.GetComponent<AudioSource>().played.Single().name);
        Assert.Equal("Dead", Engine.StateOf(dead.GetComponent<Animator>()));
        var chain = new List<string>();
        var gun = player.GetComponentInChildren<Gun>().gameObject;
        // For 160 frames the dead bee shows only hurt, zap and die, in that order, while the gun
        // stays active; ten frames later the gun is hidden.
        for (int frame = 0; frame < 160; frame++)
        {
            Game.Play("1");
            chain.Add(Animation(dead));
            Assert.True(gun.activeSelf);
        }
        Assert.Equal(new[] { "hurt", "zap", "die" }, chain.Distinct());
        Game.Play("10");
        Assert.False(gun.activeSelf);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void AWallBetweenBlocksTheBeesSight()
    {
        Hive.Enter();
        Game.Play("118 LeftStickH_P1=1");
        Game.Play("60");
        var centre = Hive.Current.transform.position;
        var bee = Hive.Current.GetComponentInChildren<Abeille>();
        foreach (var (spot, state) in new[] { (new Vector3(0f, 0.85f, -16f), "Patrouille"), (new Vector3(6f, 0.85f, -15f), "Detection") })
        {
            // Bee and player are pinned on every frame, so neither moves before the state is read:
            // at the first spot the bee keeps patrolling, and 6 units to the side it detects the
            // player.
            for (int frame = 0; frame < 31; frame++)
            {
                bee.transform.position = centre + new Vector3(0f, 1f, -8f);
                Object.FindObjectOfType<PlayerController>().TeleportToPosition(centre + spot);
                Game.Play("1");
            }
            Assert.Equal(state, Engine.StateOf(bee.GetComponent<Animator>()));
        }
        Assert.Equal("attack", Animation(bee));
    }

    [Fact]
    public void RondeVisitsThePathNodesInRoundOrder()
    {
        Hive.Enter();
        Game.Play("30");
        var room = Hive.Room(new Vector2Int(1, 0));
        var nodes = room.GetComponentsInChildren<PathNode>().ToList();
        var bee = room.GetComponentInChildren<Abeille>();
        bee.moveBehaviour = MovementBehaviour.Ronde;
        // Starting with -1 lets the first node reached be recorded; after that, only changes of
        // node are added.
        var visits = new List<int> { -1 };
        for (int frame = 0; frame < 900; frame++)
        {
            Game.Play("1");
            var near = nodes.FindIndex(n => Vector3.Distance(n.transform.position, bee.transform.position) < 1.2f);
            if (near >= 0 && near != visits.Last())
            {
                visits.Add(near);
            }
        }
        // The patrol runs 1, 2, 0 and round again, wrapping from the last index back to the first.
        Assert.Contains("1,2,0,1,2", string.Join(",", visits));
    }

    [Fact]
    public void RoomAssetTypesComeFromThePrefabPath()
    {
        // Longer names such as HoneyPot_MultiPack keep their own type instead of matching
        // HoneyPot, and an unknown name gives None.
        var paths = new Dictionary<string, AssetType>
        {
            { "Prefabs/Mur", AssetType.Wall }, { "Prefabs/PathNode", AssetType.PathNode }, { "Prefabs/SourceMiel", AssetType.HoneySource },
            { "Props/HiveB", AssetType.HiveB }, { "Props/HoneyPot_MultiPack", AssetType.HoneyPot_MultiPack },
            { "Props/HoneyPot_3Pack", AssetType.HoneyPot_3Pack }, { "Props/HoneyPot", AssetType.HoneyPot }, { "Props/Lamp", AssetType.None },
        };
        foreach (var path in paths)
        {
            Assert.Equal(path.Value, new RoomAsset(path.Key, Vector3.zero, Quaternion.identity, Vector3.one).assetType);
        }
    }
}
