// One short test a job of the game, then the rules the jobs rest on, each on the start's scene 0 (example/),
// driven by the start's own commands; the stand-in's state is shared, so tests run one at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every fact starts the game again with Game.Begin(1), directly or through Calm, before it looks
/// anything up, so it does not depend on objects an earlier fact left behind.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Looks up an object by the name the facts use, including paths such as Bridge/Deck and
    /// Player0(Clone)/Feet, and returns its component of type T.
    /// </summary>
    static T Find<T>(string name) where T : Component => Game.Find(name).GetComponent<T>();

    /// <summary>
    /// Sends each command to Game.Run in the given order, so that a touch or press comes before the
    /// wait that lets time pass.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (var c in commands) Game.Run(c);
    }

    // scene 0 with the hazards paused and the four players spawned
    static void Calm()
    {
        // Starts the game over and leaves it unpaused. Hazards pauses nothing here and finds one
        // broken object after only 0.04 seconds.
        Game.Begin(1);
        // The pause is set before any time passes, so the breakdowns that facts start by hand are
        // the only ones.
        GameController.instance.hazards.pause = true;
        // Lets time pass so that the four players exist before a fact looks up Player0(Clone).
        Run("wait 0.1");
    }

    // player 0 picks up the first item on the floor and uses it at the object
    static void Bring(string target) => Run("touch Item(Clone) Player0(Clone)", "press Use0", "wait 0.04",
        "touch Player0(Clone) " + target, "press Use0", "wait 0.04", "part Player0(Clone) " + target);

    /// <summary>
    /// Sits a player at the gun and presses that player's Use key. player[6] is the digit after
    /// "Player", so "Player1(Clone)" presses Use1.
    /// </summary>
    static Gun_Controller Seat(string player)
    {
        Run($"touch {player} Gun", "press Use" + player[6], "wait 0.04");
        // Returns the gun even when seating failed, which GunAndBulletRules uses when a second
        // player tries to take the seat.
        return Find<Gun_Controller>("Gun");
    }

    /// <summary>
    /// Checks the start values, the countdown, the altitude derived from health, and game over when
    /// every Health is empty.
    /// </summary>
    [Fact]
    public void Mission()
    {
        Game.Begin(1);
        Assert.Equal("1000 feet", Find<Text>("Altitude").text);
        Assert.Equal("Arrival: 3:30", Find<Text>("Timer").text);
        // 3:30 is 210 seconds, and 210 - 2.1 = 207.9 seconds. The timer shows 3:27, so the seconds
        // are cut down, not rounded.
        Run("wait 2.1");
        Assert.Equal("Arrival: 3:27", Find<Text>("Timer").text);
        var healths = Object.FindObjectsOfType<Health>();
        Assert.Contains(healths, h => h.currentHealth < h.totalHealth);
        // The altitude is 1000 times the summed current health over the summed total health,
        // rounded up. For example, 35 of 40 gives 875 feet.
        Assert.Equal($"{Mathf.Ceil(1000f * healths.Sum(h => h.currentHealth) / healths.Sum(h => h.totalHealth))} feet", Find<Text>("Altitude").text);
        // Emptying every Health should end the game and start the game-over intro.
        foreach (var h in healths) h.currentHealth = 0;
        Run("wait 0.1");
        Assert.True(GameController.instance.isPaused);
        var final = Find<FinalScreenController>("FinalScreen");
        Assert.Same(final.introGameOver, final.director.playableAsset);
    }

    [Fact]
    public void Arrival()
    {
        Calm();
        // Setting the mission time to 0.05 makes it run out within the next 0.1 seconds. The timer
        // then stops at 0:00, and the game pauses with the menu shown.
        GameController.instance.missionTimer.missionTime = 0.05f;
        Run("wait 0.1");
        Assert.Equal("Arrival: 0:00", Find<Text>("Timer").text);
        Assert.True(GameController.instance.isPaused);
        Assert.True(GameController.instance.menuVisiable);
        var final = Find<FinalScreenController>("FinalScreen");
        Assert.Same(final.introGameOver, final.director.playableAsset);
    }

    [Fact]
    public void Hazards()
    {
        Game.Begin(1);
        // The game is unpaused here, so the first hazard breaks exactly one repair object. Single
        // fails if none or several are broken.
        Run("wait 0.04");
        var hazards = GameController.instance.hazards;
        var broken = Object.FindObjectsOfType<RepairObjectController>().Single(r => r.broken);
        var hazard = hazards.Hazzards.Single(h => h.Object == broken.gameObject.name);
        Run("wait 1.5");
        // The popup keeps the unwritten part inside a transparent color tag. Stripping the tags
        // gives the whole captain message by 1.5 seconds.
        Assert.Equal(hazard.CaptainMessage, Find<Text>("InfoPopUp(Clone)").text.Replace("<color=#00000000>", "").Replace("</color>", ""));

        // Only hazards on the Sky are kept, so within 10 seconds one of them must spawn an enemy.
        hazards.Hazzards = hazards.Hazzards.Where(h => h.Object == "Sky").ToList();
        Run("wait 10");
        Assert.NotNull(Object.FindObjectOfType<Enemy>());
    }

    [Fact]
    public void CaptainsMessage()
    {
        Calm();
        // The hazard is launched by hand while hazards are paused, so it is the only popup.
        GameController.instance.hazards.launchHazzard();
        var popup = Object.FindObjectOfType<CaptainDailogueController>().gameObject;
        var text = popup.GetComponent<Text>();
        Run("wait 0.4");
        // At 0.4 seconds nothing has been written yet.
        Assert.Null(text.text);
        Run("wait 0.14");
        // The popup then shows one more visible character about every 0.1 seconds: 1 at 0.54
        // seconds and 2 at 0.64 seconds. The rest is kept in the transparent tag.
        Assert.Matches("^.{1}<color=#00000000>.+</color>$", text.text);
        Run("wait 0.1");
        Assert.Matches("^.{2}<color=#00000000>.+</color>$", text.text);
        Run("wait 2.5");
        // By 3.14 seconds the tag is empty, so the whole message is visible.
        Assert.EndsWith("<color=#00000000></color>", text.text);
        Run("wait 1.5");
        // The popup still exists at 4.64 seconds and is destroyed by 5.64 seconds.
        Assert.True(popup);
        Run("wait 1");
        Assert.False(popup);

        // shown all at once: the life span still runs out and the outro still plays
        GameController.instance.hazards.launchHazzard();
        popup = Object.FindObjectOfType<CaptainDailogueController>().gameObject;
        // showAll skips the character-by-character writing, so after 0.04 seconds no tag is left.
        popup.GetComponent<TextWriter>().showAll = true;
        Run("wait 0.04");
        Assert.DoesNotContain("<color", popup.GetComponent<Text>().text);
        // The popup is still destroyed within 2.64 seconds after that.
        Run("wait 2.6");
        Assert.False(popup);
    }

    [Fact]
    public void BreakdownAndRepair()
    {
        Calm();
        var balloon = Find<RepairObjectController>("Balloon");
        balloon.ActivateDisrepair();
        var hud = Object.FindObjectOfType<ItemRepairHud>();
        // The repair HUD sits 2 units above the broken object.
        Assert.Equal(balloon.transform.position + new Vector3(0, 2), hud.transform.position);
        // The balloon needs two items, so the second slot is active and the third is not.
        Assert.True(hud.slot2.gameObject.activeSelf);
        Assert.False(hud.slot3.gameObject.activeSelf);
        var needed = balloon.repairItems.Select(r => r.item.ID).OrderBy(i => i);
        // Breaking the balloon spawns exactly the items it needs, matched as sorted ID lists.
        Assert.Equal(needed, Object.FindObjectsOfType<ItemController>().Select(i => i.ItemId).OrderBy(i => i));

        Run("wait 2.1");
        var health = balloon.GetComponent<Health>();
        // After 2.1 seconds the broken balloon has lost 2 health. 8 of 10 gives a fill of 0.8 with
        // the good color.
        Assert.Equal(8, health.currentHealth);
        Assert.Equal(0.8f, hud.objectHealthBar.Amount.fillAmount);
        Assert.Equal(hud.objectHealthBar.goodCondition, hud.objectHealthBar.Amount.color);
        // At a health of 3 the bar switches to the okay color within a second.
        health.currentHealth = 3;
        Run("wait 1");
        Assert.Equal(hud.objectHealthBar.okayCondition, hud.objectHealthBar.Amount.color);

        // The player is left touching the balloon while holding an item.
        Run("touch Item(Clone) Player0(Clone)", "press Use0", "wait 0.04", "touch Player0(Clone) Balloon");
        var slot = balloon.repairItems.FindIndex(r => r.item.ID == Find<PlayerController>("Player0(Clone)").ItemInHand.GetComponent<ItemController>().ItemId);
        // The slot is chosen by the index of the held item's ID in repairItems: index 0 is slot1,
        // anything else is slot2.
        var image = (slot == 0 ? hud.slot1 : hud.slot2).ItemImage.transform;
        // The matching slot image is shown at a scale of 0.7 while the player holds the item
        // against the balloon.
        Assert.Equal(0.7f, image.localScale.x);
        Run("press Use0", "wait 0.04", "part Player0(Clone) Balloon");
        // Handing in one item sets its image to scale 0. The other item is still needed, so the
        // balloon stays broken.
        Assert.Equal(0f, image.localScale.x);
        Assert.True(balloon.broken);

        // The second item fixes the balloon and destroys the HUD. Health then comes back at 1
        // point in 1.1 seconds.
        Bring("Balloon");
        Assert.False(balloon.broken);
        Assert.False(hud);
        var before = health.currentHealth;
        Run("wait 1.1");
        Assert.Equal(before + 1, health.currentHealth);
    }

    [Fact]
    public void Items()
    {
        Calm();
        var engine = Find<RepairObjectController>("Engine");
        engine.ActivateDisrepair();
        var item = Object.FindObjectOfType<ItemController>();
        var sprites = ItemManager.instance.ItemList[item.ItemId];
        var player = Find<PlayerController>("Player0(Clone)");
        // The player parts from the item before pressing, so the press picks nothing up. The item
        // has to be touched at the time of the press.
        Run("touch Item(Clone) Player0(Clone)", "wait 0.04", "part Item(Clone) Player0(Clone)", "press Use0", "wait 0.04");
        Assert.Null(player.ItemInHand);
        Run("touch Item(Clone) Player0(Clone)", "wait 0.04");
        // While the player touches it, the floor item shows its ItemActive sprite.
        Assert.Same(sprites.ItemActive, item.GetComponent<SpriteRenderer>().sprite);

        // Picking up destroys the floor item and puts a held copy at the body's hand point. It
        // also sets CarryItem on the animator.
        Run("press Use0", "wait 0.04");
        Assert.False(item);
        Assert.True(player.ItemInHand.GetComponent<ItemController>().held);
        Assert.Equal(player.body_2d.objectPosition.position, player.ItemInHand.transform.position);
        Assert.True(player.body_2d.animator.GetBool("CarryItem"));

        // Using the item at the engine empties the hand, clears CarryItem and fixes the engine.
        Run("touch Player0(Clone) Engine", "press Use0", "wait 0.04");
        Assert.Null(player.ItemInHand);
        Assert.False(player.body_2d.animator.GetBool("CarryItem"));
        Assert.False(engine.broken);
    }

    [Fact]
    public void Moving()
    {
        Calm();
        var player = Find<PlayerController>("Player0(Clone)");
        var body = player.GetComponent<Rigidbody2D>();
        // Full right input gives a speed of 5 and flips localScale.x to -1. A zero input clears
        // isMoving.
        Run("axis Horizontal0 1", "wait 0.04");
        Assert.Equal(5, body.velocity.x);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(player.body_2d.animator.GetBool("isMoving"));
        Run("axis Horizontal0 0", "wait 0.04");
        Assert.False(player.body_2d.animator.GetBool("isMoving"));

        // Jump does nothing until the Feet child touches the Floor. After that it gives an upward
        // speed of 7.5.
        Run("press Jump0", "wait 0.04");
        Assert.Equal(0, body.velocity.y);
        Run("touch Player0(Clone)/Feet Floor", "press Jump0", "wait 0.04");
        Assert.Equal(7.5f, body.velocity.y);

        // On a ladder, full down input gives a vertical speed of -5.
        Run("axis Vertical0 -1", "touch Player0(Clone) Ladder", "wait 0.04", "axis Vertical0 0");
        Assert.Equal(-5, body.velocity.y);
    }

    [Fact]
    public void PlayersAndCamera()
    {
        Calm();
        var players = Object.FindObjectsOfType<PlayerController>();
        // The players are numbered 0 to 3, and all of them start at the spawn point.
        Assert.Equal(new[] { 0, 1, 2, 3 }, players.Select(p => p.playerNum));
        var spawn = Find<PlayerSpawn>("PlayerSpawn").playerSpawn.position;
        Assert.All(players, p => Assert.Equal(spawn, p.transform.position));
        Run("wait 1");
        var camera = Camera.main;
        // Within a second the camera reaches the spawn height with an orthographic size of 4, to 2
        // decimals.
        Assert.Equal(spawn.y, camera.transform.position.y, 2);
        Assert.Equal(4, camera.orthographicSize, 2);

        players[0].transform.position = new Vector3(40, 1);
        // A player who leaves the spawn area at x 40 is still there after 2.9 seconds and back at
        // the spawn by 3.1 seconds.
        Run("part Player0(Clone) PlayerSpawn", "wait 2.9");
        Assert.Equal(40, players[0].transform.position.x);
        Run("wait 0.2");
        Assert.Equal(spawn, players[0].transform.position);
    }

    [Fact]
    public void Gun()
    {
        Calm();
        var gun = Seat("Player0(Clone)");
        var player = Find<PlayerController>("Player0(Clone)");
        // Sitting at the gun disables the player's own controller and shows the reticle.
        Assert.False(player.enabled);
        Assert.True(gun.reticle.activeSelf);
        Run("wait 1");
        // With a player seated, the camera height after a second is (4 * 1 + 8) / 5 = 2.4.
        Assert.Equal((4 * 1 + 8) / 5f, Camera.main.transform.position.y, 2);

        Run("axis Horizontal0 1", "wait 1", "axis Horizontal0 0");
        // One second of right input moves the reticle to a distance of 30 from the gun.
        Assert.Equal(30, Vector3.Distance(gun.reticle.transform.position, gun.transform.position), 3);

        // Two presses 0.1 seconds apart fire only one bullet. It is friendly and moves at 20
        // toward the reticle.
        Run("press Use0", "wait 0.1", "press Use0", "wait 0.1");
        var bullets = Object.FindObjectsOfType<BulletController>();
        var bullet = Assert.Single(bullets);
        Assert.Equal(Team.Friendly, bullet.team);
        Assert.Equal(((Vector2)(gun.reticle.transform.position - gun.transform.position)).normalized * 20, bullet.GetComponent<Rigidbody2D>().velocity);
        // A press 0.1 seconds later fires a second bullet.
        Run("wait 0.1", "press Use0", "wait 0.04");
        bullets = Object.FindObjectsOfType<BulletController>();
        Assert.Equal(2, bullets.Length);
        // Within 2 seconds both bullets are gone. The next shot reuses one of them, which leaves
        // one bullet in the pool.
        Run("wait 2");
        Assert.Empty(Object.FindObjectsOfType<BulletController>());
        Run("press Use0", "wait 0.04");
        Assert.Contains(Object.FindObjectOfType<BulletController>(), bullets);
        Assert.Single(gun.bulletPool);

        // Exit gives control back to the player, clears the gun's pilot and hides the reticle.
        Run("press Exit0", "wait 0.04");
        Assert.True(player.enabled);
        Assert.Null(gun.GetComponent<Activater>().pilot);
        Assert.False(gun.reticle.activeSelf);
    }

    [Fact]
    public void Bullets()
    {
        Calm();
        Find<EnemySpawner>("Sky").SpawnEnemy();
        Run("wait 0.04");
        var enemy = Object.FindObjectOfType<EnemyHealth>();
        var gun = Seat("Player0(Clone)");
        Run("press Use0", "wait 0.04");
        var bullet = Object.FindObjectOfType<BulletController>();
        // A friendly hit leaves the enemy at 40 health and deactivates the bullet. The bullet goes
        // on top of the gun's pool, so it is the next one reused.
        Host.Touch(bullet.GetComponent<Collider2D>(), enemy.GetComponent<Collider2D>());
        Assert.Equal(40, enemy.currentHealth);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(bullet.gameObject, gun.bulletPool.Peek());

        Run("wait 2");
        var shot = Object.FindObjectsOfType<BulletController>().Single(b => b.team == Team.Enemy);
        var engine = Find<Health>("Engine");
        // An enemy shot that hits the engine takes it to 9 health and breaks it. The shot then
        // returns to the pool of the gun that fired it.
        Host.Touch(shot.GetComponent<Collider2D>(), engine.GetComponent<Collider2D>());
        Assert.True(engine.GetComponent<RepairObjectController>().broken);
        Assert.Equal(9, engine.currentHealth);
        Assert.Same(shot.gameObject, shot.gun.bulletPool.Peek());
    }

    [Fact]
    public void Enemies()
    {
        Calm();
        Find<EnemySpawner>("Sky").SpawnEnemy();
        var enemy = Object.FindObjectOfType<Enemy>();
        // Enemies spawn 50 units from the origin.
        Assert.Equal(50, enemy.transform.position.magnitude, 3);
        Run("wait 0.04");
        var velocity = enemy.GetComponent<Rigidbody2D>().velocity;
        Vector2 inward = -enemy.transform.position.normalized;
        // The velocity's part toward the origin equals the enemy's speed. A non-zero cross product
        // shows it also moves sideways.
        Assert.Equal(enemy.speed, velocity.x * inward.x + velocity.y * inward.y, 3);
        Assert.NotEqual(0, velocity.x * inward.y - velocity.y * inward.x, 3);
        var reticle = enemy.GetComponentInChildren<Gun_Controller>().reticle.transform.position;
        // The enemy's reticle sits exactly on some Health object.
        Assert.Contains(Object.FindObjectsOfType<Health>(), h => h.transform.position.Equals(reticle));

        // The first enemy shot comes between 1.94 and 2.14 seconds after the spawn.
        Run("wait 1.9");
        Assert.Empty(Object.FindObjectsOfType<BulletController>());
        Run("wait 0.2");
        Assert.Equal(Team.Enemy, Object.FindObjectOfType<BulletController>().team);

        // At x 30 the enemy moves right.
        enemy.transform.position = new Vector3(30, 0);
        Run("wait 0.04");
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x > 0);

        // Health below zero turns gravity on. The enemy still exists 2.94 seconds later and is
        // gone by 3.14 seconds.
        enemy.GetComponent<EnemyHealth>().currentHealth = -1;
        Run("wait 0.04");
        Assert.Equal(1, enemy.GetComponent<Rigidbody2D>().gravityScale);
        Run("wait 2.9");
        Assert.True(enemy);
        Run("wait 0.2");
        Assert.False(enemy);
    }

    [Fact]
    public void Bridge()
    {
        Calm();
        var repair = Find<RepairObjectController>("Bridge");
        var deck = Find<Bridge>("Bridge/Deck");
        var director = repair.GetComponent<UnityEngine.Playables.PlayableDirector>();
        var start = deck.transform.position;
        repair.ActivateDisrepair();
        Run("wait 0.04");
        // Breaking the bridge turns off the deck's collider, makes the deck dynamic and plays the
        // break animation.
        Assert.False(deck.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, deck.GetComponent<Rigidbody2D>().bodyType);
        Assert.Same(deck.breakBridgeAni, director.playableAsset);

        deck.transform.position = new Vector3(8, -20);
        // The loop walks a copy of repairItems, so it keeps going if RepairObject changes that
        // list.
        foreach (var item in repair.repairItems.ToList()) repair.RepairObject(item.item.ID);
        Run("wait 0.04");
        // Repairing restores the collider and the static body, puts the deck back at its start and
        // plays the fix animation.
        Assert.True(deck.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(RigidbodyType2D.Static, deck.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(start, deck.transform.position);
        Assert.Same(deck.fixBridgeAni, director.playableAsset);
    }

    [Fact]
    public void EndScreen()
    {
        Calm();
        var old = GameController.instance;
        // The new game is loaded only after 0.4 seconds. By 0.6 seconds the old controller is
        // destroyed and a fresh, unpaused one shows 1000 feet.
        Run("send FinalScreen buttonChoice newGame", "wait 0.4");
        Assert.Same(old, GameController.instance);
        Run("wait 0.2");
        Assert.False(old);
        Assert.NotSame(old, GameController.instance);
        Assert.False(GameController.instance.isPaused);
        Assert.Equal("1000 feet", Find<Text>("Altitude").text);

        // Quit sets Host.quit within 0.6 seconds.
        Run("send FinalScreen buttonChoice Quit", "wait 0.6");
        Assert.True(Host.quit);
    }

    [Fact]
    public void RepairRules()
    {
        Calm();
        var engine = Find<RepairObjectController>("Engine");
        engine.ActivateDisrepair();
        var needed = engine.repairItems[0].item.ID;
        // (needed + 1) % Count is always a different valid ID. With 4 items, needed 3 gives 0.
        Object.FindObjectOfType<ItemController>().ItemId = (needed + 1) % ItemManager.instance.ItemList.Count;
        Bring("Engine");
        // A wrong item leaves the engine broken and stays in the player's hand.
        Assert.True(engine.broken);
        Assert.NotNull(Find<PlayerController>("Player0(Clone)").ItemInHand);

        engine.ActivateDisrepair();
        // Breaking the engine again while it is already broken leaves its health at 9.
        Assert.Equal(9, engine.GetComponent<Health>().currentHealth);
        // An object that is not broken refuses an item, even a needed one.
        Assert.False(Find<RepairObjectController>("Balloon").RepairObject(needed));
    }

    [Fact]
    public void GunAndBulletRules()
    {
        Calm();
        var gun = Seat("Player0(Clone)");
        Seat("Player1(Clone)");
        // A second player cannot take an occupied gun. Player 0 stays the pilot, and player 1
        // keeps control.
        Assert.Equal(0, gun.GetComponent<Activater>().pilot.playerNum);
        Assert.True(Find<PlayerController>("Player1(Clone)").enabled);

        Find<EnemySpawner>("Sky").SpawnEnemy();
        Run("wait 2.1");
        var shot = Object.FindObjectsOfType<BulletController>().Single(b => b.team == Team.Enemy);
        // An enemy shot that touches a player stays active and breaks nothing.
        Host.Touch(shot.GetComponent<Collider2D>(), Find<Collider2D>("Player1(Clone)"));
        Assert.True(shot.gameObject.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<RepairObjectController>(), r => r.broken);
    }
}
