/*
 * Checks shooting: a bumper shot along the right stick, the projectile's spawn point, size and
 * lifetime, the gun's flip when aiming left, and aimed trigger shots that kill a bee in the next
 * room with a single impact effect.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class ShootTests
{
    [Fact]
    public void BumperFiresAlongTheRightStickAndAHitKillsTheBee()
    {
        Hive.Enter();
        var player = Hive.Player;
        var aim = new Vector3(1f, 0f, 1f).normalized;
        Game.Play("2 RightBumper_P1 " + Pad.Stick("RightStick", aim));
        var projectile = Dispenser.ProjectileHolder.GetComponentInChildren<Projectile>();
        // The projectile appears 2.1 units out along the aim, survives 240 further frames and is
        // gone within 250.
        Assert.True(Vector3.Distance(player.transform.position + aim * 2.1f, projectile.transform.position) < 0.01f);
        Assert.Equal(1.1f, projectile.transform.localScale.x, 2);
        var gun = player.GetComponentInChildren<Gun>();
        Assert.Equal("shoot", Game.AnimationName(gun.spineAnimationState));
        Assert.StartsWith("Shoot", player.GetComponent<AudioSource>().played.Single().name);
        Game.Play("240 " + Pad.Stick("RightStick", aim));
        Assert.False(projectile == null);
        Game.Play("10 RightStickH_P1=-1");
        Assert.True(projectile == null);
        // Aiming left flips the gun's first child upside down through a y scale of -1.
        Assert.Equal(new Vector3(1, -1, 1).ToString(), gun.transform.GetChild(0).localScale.ToString());

        var killed = new List<Abeille>();
        Abeille.OnAbeilleMorte onDeath = killed.Add;
        Abeille.OnAbeilleMort += onDeath;
        try
        {
            Game.Play("118 LeftStickH_P1=1");
            for (int i = 0; i < 40 && killed.Count == 0; i++)
            {
                var bee = Hive.Current.GetComponentsInChildren<Abeille>().OrderBy(b => Vector3.Distance(b.transform.position, player.transform.position)).First();
                // Leads the target: a bee 15 units away moving at 3.5 units per second is aimed
                // 1.75 units ahead of its current position.
                var lead = bee.transform.position + bee.GetComponent<NavMeshAgent>().velocity * (Vector3.Distance(bee.transform.position, player.transform.position) / 30f);
                Game.Play("1 RightTrigger_P1 " + Pad.Stick("RightStick", lead - player.transform.position));
                for (int frame = 0; frame < 14 && killed.Count == 0; frame++)
                {
                    Game.Play("1");
                }
            }
        }
        finally
        {
            Abeille.OnAbeilleMort -= onDeath;
        }
        var impact = Object.FindObjectOfType<ParticleManager>().GetComponentInChildren<ParticleSystem>().plays.Single();
        Assert.True(Vector3.Distance(impact, killed.Single().transform.position) < 1.1f);
        Assert.Equal("hurt", Game.AnimationName(killed[0].GetComponentInChildren<AbeilleAnimation>().spineAnimationState));
        // The projectile whose position is unchanged after one frame is taken as the one that hit;
        // it lasts 22 more frames and is gone 2 frames later.
        var positions = Dispenser.ProjectileHolder.GetComponentsInChildren<Projectile>().ToDictionary(p => p, p => p.transform.position.ToString());
        Game.Play("1");
        var stopped = positions.Keys.Single(p => p.transform.position.ToString() == positions[p]);
        Game.Play("22");
        Assert.False(stopped == null);
        Game.Play("2");
        Assert.True(stopped == null);
        Assert.Equal(0, Engine.Exceptions);
    }
}
