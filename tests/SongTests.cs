/*
 * Plays through the ten song scenes' interactive props, each built with Prop, then drives them
 * with taps, drags, messages sent by name and simulated time. The tests check DragonBones
 * animations, Animator flags, positions, particle counts and the sounds heard. Prop names each
 * prop's clip after the prop, so heard sounds are matched by prop name. Builders such as Carrot,
 * Animal, Rabbit, Wolf, Mon, Donkey and Girl set the fields a scene needs before its first frame
 * runs.
 */
using DragonBones;
using UnityEngine;
using Xunit;
using zalredor;

public class SongTests : GameTest
{
    static int Hash(string name) { return Animator.StringToHash(name); }

    static T Prop<T>(string name, float x = 0, float y = 0) where T : Component
    {
        T prop = Obj(name, x, y).gameObject.AddComponent<T>();
        Animator animator = prop.GetComponent<Animator>() ?? Add<Animator>(prop);
        // Every public field of T is filled by its type: one Animator shared on the object,
        // existing movers and sprite renderers reused or else added, a new 0.5 s clip named after
        // the prop, a particle system on its own object named with " effect", and a new
        // Rigidbody2D; fields of any other type are left for the test to set.
        foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Animator)) { field.SetValue(prop, animator); }
            else if (field.FieldType == typeof(IParabolicTo)) { field.SetValue(prop, prop.GetComponent<IParabolicTo>() ?? Add<IParabolicTo>(prop)); }
            else if (field.FieldType == typeof(IMoveTo)) { field.SetValue(prop, prop.GetComponent<IMoveTo>() ?? Add<IMoveTo>(prop)); }
            else if (field.FieldType == typeof(AudioClip)) { field.SetValue(prop, Clip(0.5f, name)); }
            else if (field.FieldType == typeof(ParticleSystem)) { field.SetValue(prop, Add<ParticleSystem>(Obj(name + " effect"))); }
            else if (field.FieldType == typeof(SpriteRenderer)) { field.SetValue(prop, prop.GetComponent<SpriteRenderer>() ?? Add<SpriteRenderer>(prop)); }
            else if (field.FieldType == typeof(Rigidbody2D)) { field.SetValue(prop, Add<Rigidbody2D>(prop)); }
        }
        return prop;
    }

    [Fact]
    public void EG01BrushTakesABucketsColourAndPaintsTheHouseTheRagCleansIt()
    {
        // Brush, bucket, house, rag and chicken stand apart; the drags below carry brush and rag
        // onto bucket and house, and the trigger messages are sent by hand with the dragged
        // object's collider.
        EG01_Brush brush = Prop<EG01_Brush>("brush");
        brush.spriteRed = Sprite("red");
        Collider2D brushCollider = Add<Collider2D>(brush);
        EG01_Bucket bucket = Prop<EG01_Bucket>("bucket", 5, 0);
        bucket.color = EG01_Brush.ColorType.Red;
        EG01_House house = Prop<EG01_House>("house", 0, 5);
        house.white = Color.white;
        house.Red = Color.red;
        EG01_Rag rag = Prop<EG01_Rag>("rag", -5, 0);
        EG01_Chicken chicken = Prop<EG01_Chicken>("chicken");
        Run(0.02f);

        // While it is held the brush's body is kinematic and Pick is set; on release the body
        // turns static and the brush is checked back at the origin 1.1 s later.
        Host.Press(brush.gameObject, Vector2.zero);
        Assert.True(brush.animator.GetBool("Pick"));
        Assert.Equal(RigidbodyType2D.Kinematic, brush.rigidbody.bodyType);
        Host.DragTo(new Vector2(5, 0));
        Run(0.1f);
        At(new Vector2(5, 0), brush);
        // Touching the red bucket gives the brush its colour and red sprite and bursts 20
        // particles; the house it touches next is red after the release.
        bucket.gameObject.SendMessage("OnTriggerEnter2D", brushCollider);
        Assert.Equal(EG01_Brush.ColorType.Red, brush.Color);
        Assert.Equal("red", brush.spriteRenderer.sprite.name);
        Assert.Equal(20, bucket.effect.particleCount);
        house.gameObject.SendMessage("OnTriggerEnter2D", brushCollider);
        Host.Release();
        Assert.Equal(RigidbodyType2D.Static, brush.rigidbody.bodyType);
        Run(1.1f);
        At(Vector2.zero, brush);
        // Color.ToString rounds each channel to three decimals, so tiny float differences do not
        // fail the check.
        Assert.Equal(Color.red.ToString(), house.spriteRenderer.color.ToString());

        Host.Press(rag.gameObject, new Vector2(-5, 0));
        Host.DragTo(new Vector2(0, 5));
        Run(0.1f);
        // The rag touching the house brings back white; the bucket's clip is the only sound from
        // brush, bucket and rag.
        house.gameObject.SendMessage("OnTriggerEnter2D", Add<Collider2D>(rag));
        Host.Release();
        Run(1.1f);
        At(new Vector2(-5, 0), rag);
        Assert.Equal(Color.white.ToString(), house.spriteRenderer.color.ToString());
        Assert.Equal("bucket", Assert.Single(sounds).clip.name);

        // A tapped chicken only sets its Click flag.
        Tap(chicken);
        Assert.True(chicken.animator.GetBool("Click"));
    }

    EG02_Carrot_S Carrot()
    {
        EG02_Carrot_S carrot = Prop<EG02_Carrot_S>("carrot");
        // Once pulled, the small carrot lays up at (3, 2), and its rotator turns it 90 degrees by
        // the checks below.
        carrot.dragonbone = Bones(carrot, "carrot1_normal", "carrot1_drawing");
        carrot.rotateTo = Add<IRotateTo>(carrot);
        carrot.layUpPosition = new Vector2(3, 2);
        return carrot;
    }

    EG02_Animal Animal()
    {
        // Starts at the right-hand start (10, 1.5), walks at 10 a second, and shows its carried
        // carrot object only after pickup.
        EG02_Animal animal = Prop<EG02_Animal>("animal", 10, 1.5f);
        animal.dragonbone = Bones(animal, "walk", "get", "trans", "drop");
        animal.walkAnimation = "walk";
        animal.getAnimation = "get";
        animal.transAnimation = "trans";
        animal.dropAnimation = "drop";
        animal.startPosLeft = new Vector2(-10, 1.5f);
        animal.startPosRight = new Vector2(10, 1.5f);
        animal.moveSpeed = 10;
        animal.gettedCarrot = Obj("carried").gameObject;
        return animal;
    }

    /// <summary>Drags the carrot up to its limit and holds it there for a second.</summary>
    void PullOut(EG02_Carrot_S carrot)
    {
        Run(0.02f);
        Host.Press(carrot.gameObject, Vector2.zero);
        // Five drags of 0.05 raise the press point to 0.25, each playing the drawing animation,
        // before a one-second hold.
        for (int i = 1; i <= 5; i++)
        {
            Host.DragTo(new Vector2(0, 0.05f * i));
            Run(0.02f);
            Assert.Equal("carrot1_drawing", Animation(carrot.dragonbone));
        }
        Run(1);
        Host.Release();
    }

    [Fact]
    public void EG02PulledCarrotIsFetchedByTheNearerAnimalAndGrowsBack()
    {
        EG02_Carrot_S carrot = Carrot();
        EG02_Animal animal = Animal();
        EG02_Carrot_L big = Prop<EG02_Carrot_L>("big");
        big.dragonbone = Bones(big, "carrot2_drawing", "carrot2_normal");
        PullOut(carrot);
        // Pulling plays the carrot clip once and sends the animal walking flipped, leftwards from
        // x = 10.
        Assert.Equal("carrot", Assert.Single(sounds).clip.name);
        Assert.Equal("walk", Animation(animal.dragonbone));
        Assert.True(animal.dragonbone.armature.flipX);
        Assert.True(animal.transform.position.x < 10);

        // 0.6 s on, the carrot is turned 90 degrees and the animal plays get; 0.5 s later it shows
        // the carried carrot and plays trans while the small carrot sits below y = 0.
        Run(0.6f);
        At(new Vector2(3, 2), carrot);
        Assert.Equal(90f, carrot.transform.eulerAngles.z, 0.01f);
        At(new Vector2(3, 1.5f), animal);
        Assert.Equal("get", Animation(animal.dragonbone));
        Assert.False(animal.gettedCarrot.activeSelf);
        Run(0.5f);
        Assert.True(animal.gettedCarrot.activeSelf);
        Assert.Equal("trans", Animation(animal.dragonbone));
        Assert.True(carrot.transform.position.y < 0);
        // After 5.5 s more, the carrot is upright again and both are checked at their starting
        // points.
        Run(5.5f);
        At(new Vector2(10, 1.5f), animal);
        At(Vector2.zero, carrot);
        Assert.Equal(0f, carrot.transform.eulerAngles.z);

        // The big carrot plays drawing while pressed and normal once released.
        Host.Press(big.gameObject, Vector2.zero);
        Assert.Equal("carrot2_drawing", Animation(big.dragonbone));
        Host.Release();
        Assert.Equal("carrot2_normal", Animation(big.dragonbone));
    }

    [Fact]
    public void EG02TappedAnimalDropsAndWalksOn()
    {
        EG02_Carrot_S carrot = Carrot();
        EG02_Animal animal = Animal();
        PullOut(carrot);
        // Tapped on its way, the animal plays drop without moving, with its clip at volume 0.2,
        // and walks on leftwards 0.6 s later.
        Tap(animal);
        float x = animal.transform.position.x;
        Run(0.2f);
        Assert.Equal("drop", Animation(animal.dragonbone));
        Assert.Equal(x, animal.transform.position.x);
        Assert.Equal(0.2f, sounds[1].volume);
        Run(0.4f);
        Assert.Equal("walk", Animation(animal.dragonbone));
        Assert.True(animal.transform.position.x < x);
    }

    [Fact]
    public void EG02CarrotStaysOutWithNoFreeAnimal()
    {
        EG02_Carrot_S carrot = Carrot();
        PullOut(carrot);
        // With no animal in the scene, the pulled carrot is still checked at its lay-up point
        // after 8 s.
        Run(8);
        At(new Vector2(3, 2), carrot);
    }

    [Fact]
    public void EG03GunShootsFlowersWhileHeldTheCanWatersAndShowsTheRainbow()
    {
        EG03_Gun gun = Prop<EG03_Gun>("gun");
        // Flower prefab with its own body and animator; the test reads the spawned copies back
        // from Probe.made.
        GameObject flowerPrefab = Host.Prefab("flower");
        EG03_Flower flowerProp = flowerPrefab.AddComponent<EG03_Flower>();
        flowerProp.rigidbody = flowerPrefab.AddComponent<Rigidbody2D>();
        flowerProp.animator = flowerPrefab.AddComponent<Animator>();
        flowerPrefab.AddComponent<Probe>();
        gun.flowerPrefabs = new[] { flowerProp };
        gun.gunPoint = Obj("gun point", 1, 1);
        Run(0.02f);

        Host.Press(gun.gameObject, Vector2.zero);
        Assert.True(gun.animator.GetBool("Shoot"));
        // The EmitFlower message, sent by hand here, spawns one flower with a body of its own and
        // bursts 10 to 14 fire particles.
        gun.gameObject.SendMessage("EmitFlower");
        EG03_Flower flower = Assert.Single(Probe.made).GetComponent<EG03_Flower>();
        Assert.NotSame(flowerProp.rigidbody, flower.rigidbody);
        Assert.InRange(gun.gunFire.particleCount, 10, 14);
        Host.DragTo(new Vector2(2, 0));
        Run(0.4f);
        Assert.Equal("gun", Assert.Single(sounds).clip.name);
        // With the gun dragged right, the flower flies up and to the left of the gun point (1, 1),
        // and the gun clip plays once.
        Vector2 flying = flower.transform.position;
        Assert.True(flying.x < 1 && flying.y > 1);
        // Release clears Shoot, and the flower stays where it stopped; 3.6 s after the release the
        // flower is destroyed, and == null holds for destroyed objects.
        Host.Release();
        Assert.False(gun.animator.GetBool("Shoot"));
        Run(0.6f);
        At(Vector2.zero, gun);
        Vector2 stopped = flower.transform.position;
        Run(1);
        At(stopped, flower);
        Run(2);
        Assert.True(flower == null);

        EG03_Kettle kettle = Prop<EG03_Kettle>("kettle");
        kettle.targetPosition = new Vector2(5, 5);
        kettle.range = 1;
        kettle.rainbow = Prop<EG03_Rainbow>("rainbow");
        Run(0.02f);
        Host.Press(kettle.gameObject, Vector2.zero);
        // (4.5, 5) is 0.5 from the target, inside range 1, so the kettle opens; dragged to (0, 5),
        // it closes.
        Host.DragTo(new Vector2(4.5f, 5));
        Run(0.04f);
        Assert.True(kettle.animator.GetBool("Open"));
        // The water effect follows the PlayEffect and StopEffect messages; ShowRainbow sets the
        // rainbow's Trigger flag, and no shared audio source is playing at that point.
        kettle.gameObject.SendMessage("PlayEffect");
        Assert.True(kettle.effectWater.isPlaying);
        Run(0.1f);
        kettle.gameObject.SendMessage("StopEffect");
        kettle.gameObject.SendMessage("ShowRainbow");
        Assert.False(kettle.effectWater.isPlaying);
        Assert.DoesNotContain(AudioPlayer.GetInstance().GetComponents<AudioSource>(), s => s.isPlaying);
        Assert.True(kettle.rainbow.animator.GetBool("Trigger"));
        Host.DragTo(new Vector2(0, 5));
        Run(0.04f);
        Assert.False(kettle.animator.GetBool("Open"));

        EG03_Grass grass = Prop<EG03_Grass>("grass");
        // Grass and flower only set their Click flags on a tap.
        Tap(grass);
        Tap(flower = Prop<EG03_Flower>("flower"));
        Assert.True(grass.animator.GetBool("Click") && flower.animator.GetBool("Click"));
    }

    [Fact]
    public void EG04EarDroppedInRangeIsFittedAndTheTigerPlaysTheEarVersions()
    {
        EG04_Ear ear = Prop<EG04_Ear>("ear");
        ear.targetPosition = new Vector2(5, 0);
        ear.range = 1;
        // PlayHapply plays 4_2 before the ear is fitted and 4_5 after.
        ear.tiger = Prop<EG04_TigerEar>("tiger");
        ear.tiger.dragonbone = Bones(ear.tiger, "4_1", "4_2", "4_3", "4_4", "4_5");
        Run(0.02f);
        ear.tiger.gameObject.SendMessage("PlayHapply");
        Assert.Equal("4_2", Animation(ear.tiger.dragonbone));
        Tap(ear.tiger);
        Assert.True(ear.tiger.animator.GetBool("Click"));

        // Dropped at (2, 0), 3 from the target and outside range 1, the ear goes back; dropped at
        // (4.5, 0), 0.5 away, it is hidden and the tiger plays 4_3.
        Drag(ear, new Vector2(2, 0));
        Run(0.6f);
        At(Vector2.zero, ear);
        Drag(ear, new Vector2(4.5f, 0));
        Assert.False(ear.gameObject.activeSelf);
        Assert.Equal("4_3", Animation(ear.tiger.dragonbone));
        // PlayNormal does not cut into 4_3; 0.6 s later the ear clip has played and the tiger is
        // on 4_4.
        ear.tiger.gameObject.SendMessage("PlayNormal");
        Assert.Equal("4_3", Animation(ear.tiger.dragonbone));
        Run(0.6f);
        Assert.Equal("ear", Assert.Single(sounds).clip.name);
        Assert.Equal("4_4", Animation(ear.tiger.dragonbone));
        ear.tiger.gameObject.SendMessage("PlayHapply");
        Assert.Equal("4_5", Animation(ear.tiger.dragonbone));
    }

    [Fact]
    public void EG04TailIsFittedToTheRunningTigerWhichFallsThenRunsOnATap()
    {
        EG04_Plunger tail = Prop<EG04_Plunger>("tail");
        tail.targetPosition = new Vector2(5, 0);
        tail.range = 1;
        tail.tiger = Prop<zalredor.EG04_TigerTail>("runner");
        tail.tiger.dragonbone = Bones(tail.tiger, "4_6", "4_7", "4_8", "4_9", "4_10");
        Run(0.02f);
        // After two quick taps the tiger plays 4_7 at 0.3 s and is back on 4_6 by 0.6 s.
        Tap(tail.tiger);
        Tap(tail.tiger);
        Run(0.3f);
        Assert.Equal("4_7", Animation(tail.tiger.dragonbone));
        Run(0.3f);
        Assert.Equal("4_6", Animation(tail.tiger.dragonbone));

        // (5, 0.5) is 0.5 from the target, so the tail is fitted: 4_8, then 4_9 after 0.6 s, and
        // 4_10 on a tap.
        Drag(tail, new Vector2(5, 0.5f));
        Assert.False(tail.gameObject.activeSelf);
        Assert.Equal("4_8", Animation(tail.tiger.dragonbone));
        Run(0.6f);
        Assert.Equal("4_9", Animation(tail.tiger.dragonbone));
        Tap(tail.tiger);
        Assert.Equal("4_10", Animation(tail.tiger.dragonbone));
    }

    [Fact]
    public void EG04AnimatorTailTigerPlaysTheTailVersionsOnceFitted()
    {
        EG04_TigerTail tiger = Prop<EG04_TigerTail>("tiger");
        // Before SetTail, PlayNormal plays 4_1; afterwards PlayHapply plays 4_6, which gives way
        // to 4_7, and a second PlayHapply plays 4_8.
        tiger.dragonbone = Bones(tiger, "4_1", "4_2", "4_6", "4_7", "4_8");
        Run(0.02f);
        tiger.gameObject.SendMessage("PlayNormal");
        Assert.Equal("4_1", Animation(tiger.dragonbone));
        tiger.SetTail();
        tiger.gameObject.SendMessage("PlayHapply");
        Assert.Equal("4_6", Animation(tiger.dragonbone));
        Run(0.6f);
        Assert.Equal("4_7", Animation(tiger.dragonbone));
        tiger.gameObject.SendMessage("PlayHapply");
        Assert.Equal("4_8", Animation(tiger.dragonbone));
    }

    EG05_Rabbit Rabbit()
    {
        EG05_Rabbit rabbit = Prop<EG05_Rabbit>("rabbit");
        rabbit.dragonbone = Bones(rabbit, "5_1", "5_2", "5_3", "5_4", "5_5");
        return rabbit;
    }

    [Fact]
    public void EG05CurtainsOpenAndTheRabbitDancesSitsLaughsAndTalks()
    {
        EG05_Curtain curtain = Prop<EG05_Curtain>("curtain");
        // Four curtain pieces, each with its own _1 and _2 animations; piece i uses curtain i + 1.
        DBAnimation[] pieces = new DBAnimation[4];
        for (int i = 0; i < 4; i++)
        {
            pieces[i] = Prop<DBAnimation>("piece" + i);
            pieces[i].dragonbone = Bones(pieces[i], "curtain" + (i + 1) + "_1", "curtain" + (i + 1) + "_2");
        }
        curtain.right_Left_Curtain = pieces[0];
        curtain.right_Right_Curtain = pieces[1];
        curtain.left_Right_Curtain = pieces[2];
        curtain.left_Left_Curtain = pieces[3];
        // Both sides open together: every piece plays its _2 animation for about 1 s, then _1.
        curtain.LeftCurtainMove();
        curtain.RightCurtainMove();
        Run(0.9f);
        Assert.All(pieces, p => Assert.EndsWith("_2", Animation(p.dragonbone)));
        Run(0.2f);
        Assert.All(pieces, p => Assert.EndsWith("_1", Animation(p.dragonbone)));

        EG05_Rabbit rabbit = Rabbit();
        EG05_Stool stool = Prop<EG05_Stool>("stool");
        stool.rabbit = rabbit;
        // A tap on the rabbit plays 5_2, and a tap on the stool plays 5_5, back to 5_1 within 1.6
        // s; Laugh and Talk play 5_4 and 5_3.
        Tap(rabbit);
        Assert.Equal("5_2", Animation(rabbit.dragonbone));
        Tap(stool);
        Assert.Equal("5_5", Animation(rabbit.dragonbone));
        Run(1.6f);
        Assert.Equal("5_1", Animation(rabbit.dragonbone));
        rabbit.Laugh();
        Assert.Equal("5_4", Animation(rabbit.dragonbone));
        rabbit.Talk();
        Assert.Equal("5_3", Animation(rabbit.dragonbone));
    }

    EG05_Wolf Wolf(EG05_Rabbit rabbit)
    {
        EG05_Wolf wolf = Prop<EG05_Wolf>("wolf");
        wolf.dragonbone = Bones(wolf, "5_6", "5_7", "5_8", "5_9", "5_11");
        wolf.rabbit = rabbit;
        // One curve, starting at (-5, 0) along (3, 0); the wolf is checked back at (-5, 0) in the
        // tests below.
        wolf.curves = new[] { new EG05_Wolf.Curve { startPosition = new Vector2(-5, 0), direction = new Vector2(3, 0) } };
        return wolf;
    }

    EG05_Mon Mon(EG05_Rabbit rabbit)
    {
        EG05_Mon mon = Prop<EG05_Mon>("mon", 8, 0);
        mon.dragonbone = Bones(mon, "stand", "talk");
        mon.rabbit = rabbit;
        // The other character starts at (8, 0) and has (4, 0) as its target.
        mon.targetPosition = new Vector2(4, 0);
        return mon;
    }

    [Theory]
    [InlineData(1f, "wolf")]
    [InlineData(0f, "mon")]
    public void EG05ActionControlSendsTheWolfAtItsChanceOrElseTheOther(float wolfChance, string comes)
    {
        EG05_ActionControl control = Prop<EG05_ActionControl>("control");
        EG05_Rabbit rabbit = Rabbit();
        control.wolf = Wolf(rabbit);
        control.mon = Mon(rabbit);
        control.wolfChance = wolfChance;
        // With equal durations, the chosen character is expected to start moving between 4.9 and
        // 5.1 s: the wolf at chance 1, the other one at chance 0.
        control.minDuration = control.maxDuration = 100;
        Run(4.9f);
        Assert.False(control.wolf.moveTo.IsMoving || control.mon.moveTo.IsMoving);
        Run(0.2f);
        Assert.Equal(comes == "wolf", control.wolf.moveTo.IsMoving);
        Assert.Equal(comes == "mon", control.mon.moveTo.IsMoving);
    }

    [Fact]
    public void EG05OtherCharacterWalksInTalksWithTheRabbitAndWalksBack()
    {
        EG05_Rabbit rabbit = Rabbit();
        EG05_Mon mon = Mon(rabbit);
        Run(0.02f);
        // It talks by 1.6 s, the rabbit answers with 5_3 0.5 s later, it stands after 1.6 s more,
        // and after another 1.6 s it is checked back at (8, 0).
        mon.Appear();
        Run(1.6f);
        At(new Vector2(4, 0), mon);
        Assert.Equal("talk", Animation(mon.dragonbone));
        Run(0.5f);
        Assert.Equal("5_3", Animation(rabbit.dragonbone));
        Run(1.6f);
        Assert.Equal("stand", Animation(mon.dragonbone));
        Run(1.6f);
        At(new Vector2(8, 0), mon);
    }

    [Fact]
    public void EG05SpoonHurtsTheWolfOnlyInRangeWhileItCanBeHit()
    {
        EG05_Rabbit rabbit = Rabbit();
        EG05_Wolf wolf = Wolf(rabbit);
        EG05_Spoon spoon = Prop<EG05_Spoon>("spoon");
        spoon.wolf = wolf;
        spoon.hitPoint = spoon.transform;
        spoon.targetPoint = Obj("nose", -2, 0);
        spoon.hitRange = 1;
        Run(0.02f);
        wolf.Appear();
        Run(0.5f);
        // The spoon's hit point is its own transform; at (-2.5, 0) it is 0.5 from the nose at (-2,
        // 0), inside hitRange 1.
        Host.Press(spoon.gameObject, Vector2.zero);
        Host.DragTo(new Vector2(-2.5f, 0));
        Run(0.1f);
        // A hit 0.6 s after Appear gets no reaction: the wolf stays on 5_6 and is hitable only 0.6
        // s later.
        spoon.gameObject.SendMessage("Hit");
        Assert.Equal("5_6", Animation(wolf.dragonbone));
        Run(0.6f);
        Assert.True(wolf.IsHitable);
        Host.DragTo(new Vector2(2, 0));
        Run(0.1f);
        // From (2, 0), 4 away from the nose, the hit misses and the wolf stays hitable.
        spoon.gameObject.SendMessage("Hit");
        Assert.True(wolf.IsHitable);
        Host.DragTo(new Vector2(-2.5f, 0));
        Run(0.1f);
        // An in-range hit ends the hitable time, plays 5_9 and bursts 20 particles; 0.6 s later
        // the rabbit laughs and the wolf plays 5_11, and the spoon clip is the only sound.
        spoon.gameObject.SendMessage("Hit");
        Host.Release();
        Assert.False(wolf.IsHitable);
        Assert.Equal("5_9", Animation(wolf.dragonbone));
        Assert.Equal(20, spoon.effectHit.particleCount);
        Run(0.6f);
        Assert.Equal("5_4", Animation(rabbit.dragonbone));
        Assert.Equal("5_11", Animation(wolf.dragonbone));
        Run(2.6f);
        At(new Vector2(-5, 0), wolf);
        Assert.Equal("spoon", Assert.Single(sounds).clip.name);
    }

    [Fact]
    public void EG05WolfKnocksThenLeavesWhenNotHit()
    {
        EG05_Wolf wolf = Wolf(Rabbit());
        wolf.Appear();
        // Unhit, the wolf plays 5_7 by 1.1 s and 5_8 by 3.6 s, is no longer hitable by 4.6 s and
        // is checked back at its start by 5.7 s.
        Run(1.1f);
        Assert.Equal("5_7", Animation(wolf.dragonbone));
        Run(2.5f);
        Assert.Equal("5_8", Animation(wolf.dragonbone));
        Run(1);
        Assert.False(wolf.IsHitable);
        Run(1.1f);
        At(new Vector2(-5, 0), wolf);
    }

    EG06_Donkey Donkey(float actionDelay)
    {
        EG06_Donkey donkey = Prop<EG06_Donkey>("donkey");
        donkey.dragonbone = Bones(donkey, "6_1", "6_2", "6_3", "6_4", "6_5", "6_6");
        donkey.walkSpeed = 2;
        donkey.runSpeed = 4;
        donkey.anotherSidePos = new Vector2(4, 0);
        donkey.runAwayPos = new Vector2(-4, 0);
        // Equal minimum and maximum give the same delay every time.
        donkey.minActionDelay = donkey.maxActionDelay = actionDelay;
        donkey.eatPoint = Obj("mouth", 1, 1);
        return donkey;
    }

    [Fact]
    public void EG06DonkeyReactsWhenIdleAndEatsFoodDroppedByItsMouth()
    {
        EG06_Donkey donkey = Donkey(100);
        EG06_Food food = Prop<EG06_Food>("food", -3, -3);
        food.donkey = donkey;
        food.targetPoint = donkey.eatPoint;
        food.range = 1;
        food.dragOrder = 10;
        food.spriteRenderer.sortingOrder = 2;
        EG06_Item item = Prop<EG06_Item>("item");
        item.triggerName = "Jump";
        Run(0.02f);

        // The tap plays 6_2 or 6_3; the food dropped straight after at (1.2, 1) is within range 1
        // of the mouth, yet it goes back to (-3, -3) with order 2, and the donkey is on 6_1.
        Tap(donkey);
        Assert.Contains(Animation(donkey.dragonbone), new[] { "6_2", "6_3" });
        Drag(food, new Vector2(1.2f, 1));
        Run(0.6f);
        At(new Vector2(-3, -3), food);
        Assert.Equal(2, food.spriteRenderer.sortingOrder);
        Assert.Equal("6_1", Animation(donkey.dragonbone));

        // Dropped at (0.5, 1) now, the food is taken to the mouth at (1, 1) and keeps drag order
        // 10 while the donkey eats with 6_6; the food is hidden 0.6 s later and the donkey clip
        // plays 0.3 s after that.
        Drag(food, new Vector2(0.5f, 1));
        At(new Vector2(1, 1), food);
        Assert.Equal("6_6", Animation(donkey.dragonbone));
        Assert.Equal(10, food.spriteRenderer.sortingOrder);
        Run(0.6f);
        Assert.False(food.gameObject.activeSelf);
        Assert.Equal("6_1", Animation(donkey.dragonbone));
        Assert.Empty(sounds);
        Run(0.3f);
        Assert.Equal("donkey", Assert.Single(sounds).clip.name);

        // The item's trigger name sets its Jump flag, and PlayAudioEffect plays its clip.
        Tap(item);
        item.gameObject.SendMessage("PlayAudioEffect");
        Run(0.02f);
        Assert.True(item.animator.GetBool("Jump"));
        Assert.Equal("item", sounds[1].clip.name);
    }

    [Fact]
    public void EG06DonkeyWalksOrRunsOnItsOwnAndComesBack()
    {
        // With a 1 s delay the donkey walks or runs by 1.2 s and has left x = 0 by 2.2 s; after
        // that it is never moving while on idle 6_1.
        EG06_Donkey donkey = Donkey(1);
        Run(1.2f);
        Assert.Contains(Animation(donkey.dragonbone), new[] { "6_4", "6_5" });
        Assert.True(donkey.moveTo.IsMoving);
        Run(1);
        Assert.NotEqual(0f, donkey.transform.position.x);
        Run(0.2f);
        Run(12, () => { if (Animation(donkey.dragonbone) == "6_1") { Assert.False(donkey.moveTo.IsMoving); } });
    }

    [Fact]
    public void EG07DuckSwimsAgainAndATapShowsTheNextNumber()
    {
        EG07_Duck duck = Prop<EG07_Duck>("duck");
        duck.numbers = Prop<EG07_Numbers>("numbers");
        GameObject number = Host.Prefab("number");
        duck.numbers.numberPrefabs = number.AddComponent<SpriteRenderer>();
        number.AddComponent<Probe>();
        duck.numbers.sprites = new[] { Sprite("1"), Sprite("2"), Sprite("3") };
        duck.dragonbone = Bones(duck, "7_4", "7_5");
        // At speed 2 towards (4, 0) the duck is at x = 2 after 1 s, and by 2.2 s it is back near
        // its start.
        duck.minMoveSpeed = duck.maxMoveSpeed = 2;
        duck.targetPosition = new Vector2(4, 0);
        Run(1);
        Assert.Contains(Animation(duck.dragonbone), new[] { "7_4", "7_5" });
        Assert.Equal(2f, duck.transform.position.x, 0.1f);
        Run(1.2f);
        Assert.True(duck.transform.position.x < 0.5f);

        for (int i = 0; i < 4; i++)
        {
            // Each tap is made with the duck moved to x = i.
            duck.transform.position = new Vector2(i, 0);
            Tap(duck);
            At(Vector2.zero, duck);
        }
        // Taps spawn numbers that cycle through the three sprites, so the fourth is 1 again; the
        // fourth is checked at (3, 0), where the duck was on that tap.
        Assert.Equal(new[] { "1", "2", "3", "1" }, Probe.made.ConvertAll(p => p.GetComponent<SpriteRenderer>().sprite.name));
        At(new Vector2(3, 0), Probe.made[3]);
        Run(0.02f);
        Assert.Equal("duck", sounds[0].clip.name);
    }

    [Fact]
    public void EG07OldManAppearsTalksSmilesOnATapAndGoesOnRedo()
    {
        EG07_OldMan man = Prop<EG07_OldMan>("man");
        man.dragonbone = Bones(man, "7_1", "7_2", "7_3");
        man.appearTime = 1;
        man.talkTime = 2;
        man.appearPosition = new Vector2(0, 3);
        Run(0.02f);
        // After Play the man is on 7_1 by 1.1 s and talking with 7_2 at 2.1 s, and a tap does not
        // cut the talk; 13 s later he is on 7_1, and a tap then smiles with 7_3 for about 0.6 s
        // and plays the man clip.
        man.Play();
        Run(1.1f);
        Assert.Equal("7_1", Animation(man.dragonbone));
        Run(1);
        At(new Vector2(0, 3), man);
        Assert.Equal("7_2", Animation(man.dragonbone));
        Tap(man);
        Assert.Equal("7_2", Animation(man.dragonbone));
        Run(13);
        Assert.Equal("7_1", Animation(man.dragonbone));
        Tap(man);
        Assert.Equal("7_3", Animation(man.dragonbone));
        Run(0.6f);
        Assert.Equal("7_1", Animation(man.dragonbone));
        Assert.Equal("man", Assert.Single(sounds).clip.name);
        // Redo takes him back to the origin, even when it comes half way through appearing, and a
        // tap right after a Redo still smiles.
        man.Redo();
        Run(1.1f);
        At(Vector2.zero, man);

        man.Play();
        Run(0.5f);
        man.Redo();
        Run(2);
        At(Vector2.zero, man);
        Assert.Equal("7_1", Animation(man.dragonbone));
        man.Play();
        Run(2.5f);
        man.Redo();
        Tap(man);
        Assert.Equal("7_3", Animation(man.dragonbone));
    }

    [Fact]
    public void EG08ToyThrowsStarsIntoItsRectsEachAboveTheLastAndTappedStarsFall()
    {
        EG08_Toy toy = Prop<EG08_Toy>("toy");
        toy.dragonbone = Bones(toy, "toy", "toy_click");
        GameObject prefab = Host.Prefab("star");
        toy.starPrefab = prefab.AddComponent<EG08_Star>();
        toy.starPrefab.dragonbone = Bones(toy.starPrefab, "star_stand", "star_dance", "star_blink", "star_click");
        toy.starPrefab.parabolicTo = prefab.AddComponent<IParabolicTo>();
        toy.starPrefab.endOrder = 50;
        prefab.AddComponent<Probe>();
        // Two target rects; every thrown star is expected to land inside one of them.
        toy.rects = new[] { new Rect(0, 5, 2, 1), new Rect(5, 5, 2, 1) };
        toy.parent = Obj("sky");
        toy.startPoint = Obj("hand", 0, 1);
        toy.starOrder = 10;
        toy.audioEffects = new[] { Clip() };
        Run(0.02f);

        Tap(toy);
        // Two taps throw two stars parented to sky with sorting orders 10 and 11, so each is drawn
        // above the last.
        Tap(toy);
        Assert.Equal("toy_click", Animation(toy.dragonbone));
        EG08_Star[] stars = { Probe.made[0].GetComponent<EG08_Star>(), Probe.made[1].GetComponent<EG08_Star>() };
        Assert.Equal(new[] { 10, 11 }, new[] { stars[0].SortingOrder, stars[1].SortingOrder });
        Assert.Same(toy.parent, stars[0].transform.parent);
        // The first star's idle state is kept to check that a new animation state has started by
        // 3.1 s.
        AnimationState idle = stars[0].dragonbone.animation.lastAnimationState;
        Run(1.1f);
        Assert.Equal("toy", Animation(toy.dragonbone));
        foreach (EG08_Star star in stars)
        {
            Vector2 at = star.transform.position;
            Assert.True(at.y >= 5 && at.y <= 6 && (at.x >= 0 && at.x <= 2 || at.x >= 5 && at.x <= 7), "star at " + at);
        }
        Run(2);
        Assert.NotSame(idle, stars[0].dragonbone.animation.lastAnimationState);

        Vector2 from = stars[0].transform.position;
        // A tapped star moves to sorting order 50, plays star_click and ends 7 below where it was
        // after 4 s.
        Tap(stars[0]);
        Assert.Equal(50, stars[0].SortingOrder);
        Run(4);
        Assert.Equal("star_click", Animation(stars[0].dragonbone));
        Assert.Equal(from.y - 7, stars[0].transform.position.y, 0.01f);
    }

    [Fact]
    public void EG09BoatRowsWithinItsBoundsWithTheOarClamped()
    {
        EG09_Boat boat = Prop<EG09_Boat>("boat");
        boat.minX = -2;
        boat.maxX = 2;
        boat.speed = 1;
        boat.oar = Obj("oar", 0, 1).gameObject;
        boat.oar.transform.parent = boat.transform;
        boat.oarMinAngle = 200;
        boat.oarMaxAngle = 300;
        // Dragged right at speed 1, the boat moves 1 in 1 s with the oar at 270 degrees; by 3 s it
        // is held at maxX 2.
        Host.Press(boat.gameObject, Vector2.zero);
        Host.DragTo(new Vector2(10, 1));
        Run(1);
        Assert.Equal(1f, boat.transform.position.x, 0.05f);
        Assert.Equal(270f, boat.oar.transform.eulerAngles.z, 0.5f);
        Run(2);
        Assert.Equal(2f, boat.transform.position.x);
        // Dragged left for 5 s, it is held at minX -2, and after the release the oar rests at
        // oarMinAngle 200.
        Host.DragTo(new Vector2(-10, 1));
        Run(5);
        Host.Release();
        Assert.Equal(-2f, boat.transform.position.x);
        Assert.Equal(200f, boat.oar.transform.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void EG09LettersShowAndHideAtTheirTimesInEachRowsSlots()
    {
        EG09_LetterCtrl ctrl = Prop<EG09_LetterCtrl>("letters");
        ctrl.letters = new[] { Sprite("a"), Sprite("b"), Sprite("c") };
        ctrl.letterTop = new[] { Prop<EG09_Letter>("top0", 0), Prop<EG09_Letter>("top1", 1) };
        ctrl.letterBottom = new[] { Prop<EG09_Letter>("bottom0", 0, -2) };
        foreach (EG09_Letter letter in new[] { ctrl.letterTop[0], ctrl.letterTop[1], ctrl.letterBottom[0] })
        {
            // Each letter's target is 1 above where it starts.
            letter.targetPosition = (Vector2)letter.transform.position + new Vector2(0, 1);
        }
        // The shows at 0.5, 1 and 1.5 s fill the top slots in turn, the third one reusing slot 0
        // with c; bottom slot 0 shows b at 1.5 s, and the TopHide at 2.5 s returns top slot 1 to
        // (1, 0).
        ctrl.operates = new[]
        {
            new EG09_LetterCtrl.Operate { time = 0.5f, type = EG09_LetterCtrl.OperateType.TopShow, spriteIndex = 0 },
            new EG09_LetterCtrl.Operate { time = 1, type = EG09_LetterCtrl.OperateType.TopShow, spriteIndex = 1 },
            new EG09_LetterCtrl.Operate { time = 1.5f, type = EG09_LetterCtrl.OperateType.TopShow, spriteIndex = 2 },
            new EG09_LetterCtrl.Operate { time = 1.5f, type = EG09_LetterCtrl.OperateType.BottomShow, spriteIndex = 1 },
            new EG09_LetterCtrl.Operate { time = 2.5f, type = EG09_LetterCtrl.OperateType.TopHide, spriteIndex = 1 },
        };
        Run(0.02f);
        ctrl.Play();
        Run(1.2f);
        At(new Vector2(0, 1), ctrl.letterTop[0]);
        Assert.Equal("b", ctrl.letterTop[1].SpriteLetter.name);
        Run(1);
        Assert.Equal("c", ctrl.letterTop[0].SpriteLetter.name);
        Assert.Equal("b", ctrl.letterBottom[0].SpriteLetter.name);
        At(new Vector2(0, -1), ctrl.letterBottom[0]);
        Run(1);
        At(new Vector2(1, 0), ctrl.letterTop[1]);
        // Redo returns the shown letters to their starting positions within 0.6 s.
        ctrl.Redo();
        Run(0.6f);
        At(Vector2.zero, ctrl.letterTop[0]);
        At(new Vector2(0, -2), ctrl.letterBottom[0]);

        // A tapped letter sets Click and plays its own clip, named top0.
        Tap(ctrl.letterTop[0]);
        Run(0.02f);
        Assert.True(ctrl.letterTop[0].animator.GetBool("Click"));
        Assert.Equal("top0", Assert.Single(sounds).clip.name);
    }

    EG10_Girl Girl()
    {
        EG10_Girl girl = Prop<EG10_Girl>("girl");
        girl.dragonbone = Bones(girl, "10_1", "10_2", "10_3", "10_4", "10_5", "10_6", "10_7");
        // She walks between x = -3 and 3 at speed 2 and shelters at (5, 2).
        girl.minPosX = -3;
        girl.maxPosX = 3;
        girl.moveSpeed = 2;
        girl.hidePosition = new Vector2(5, 2);
        return girl;
    }

    [Fact]
    public void EG10GirlFallsAndGetsUpWhenTappedWhileIdle()
    {
        EG10_Girl girl = Girl();
        Run(0.1f);
        Assert.Equal("10_2", Animation(girl.dragonbone));
        // A tap while she idles on 10_2 makes her fall on the spot with 10_5; a second tap gets
        // her up with 10_6 then 10_7, and she is back on 10_2 2 s later, with one sound in all.
        Tap(girl);
        Assert.Equal("10_5", Animation(girl.dragonbone));
        Vector2 fellAt = girl.transform.position;
        Run(0.6f);
        At(fellAt, girl);
        Tap(girl);
        Assert.Equal("10_6", Animation(girl.dragonbone));
        Run(0.5f);
        Assert.Equal("10_7", Animation(girl.dragonbone));
        Run(1.5f);
        Assert.Equal("10_2", Animation(girl.dragonbone));
        Assert.Single(sounds);
    }

    [Fact]
    public void EG10GirlSheltersFromTheRainAndComesBack()
    {
        EG10_Girl girl = Girl();
        bool sheltered = false, rained = false, back = false;
        // Over 40 s the rain must play, she must reach her shelter point playing 10_4, and once
        // the rain stops she must be back at y = 0 on 10_2.
        Run(40, () =>
        {
            rained |= girl.effectRain.isPlaying;
            sheltered |= (Vector2)girl.transform.position == girl.hidePosition && Animation(girl.dragonbone) == "10_4";
            back |= sheltered && !girl.effectRain.isPlaying && girl.transform.position.y == 0 && Animation(girl.dragonbone) == "10_2";
        });
        Assert.True(rained && sheltered && back);
    }

    [Fact]
    public void EG10MouseAndMailBoxReactToTapsAndTheirEvents()
    {
        EG10_Mouse mouse = Prop<EG10_Mouse>("mouse");
        mouse.dragonbone = Bones(mouse, "10_8", "10_9");
        EG10_MailBox mailBox = Prop<EG10_MailBox>("mailbox");
        Run(0.02f);
        // PlayAnimation plays 10_8 or 10_9 once, stopped by 0.6 s; the taps set both Click flags,
        // and the clips play mouse first, then mailbox.
        Tap(mouse);
        Tap(mailBox);
        mouse.gameObject.SendMessage("PlayAnimation");
        Assert.Contains(Animation(mouse.dragonbone), new[] { "10_8", "10_9" });
        Run(0.6f);
        Assert.False(mouse.dragonbone.animation.isPlaying);
        mailBox.gameObject.SendMessage("PlayAudioEffect");
        Run(0.02f);
        Assert.True(mouse.animator.GetBool("Click") && mailBox.animator.GetBool("Click"));
        Assert.Equal(new[] { "mouse", "mailbox" }, sounds.ConvertAll(s => s.clip.name));
    }
}
