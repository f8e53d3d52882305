using UnityEngine;

/// <summary>
/// One demo level serves every level number: the ship starts at (160, 0, 300) and flies up the
/// track along x = 160 on the x-z plane, under a camera looking down with +z up the screen.
/// level1-10 ends in a Mainframe; level1-11 is the matrix level.
/// </summary>
public static class Levels
{
	private const float Track = 160;

	public static void Build(int pLevel)
	{
		bool matrix = pLevel == 11;
		World world = Scenes.Obj("!World", null, 0, 0).AddComponent<World>();
		world.Music = Scenes.Clip("LevelMusic", 120);
		world.MatrixMode = matrix;
		world.MapHeight = 40;
		Ship(matrix);
		CameraAndHud();
		Pool();

		GameObject background = Scenes.Sprite("Background", null, Track, -100, 0);
		background.AddComponent<ParallaxLayer>().scrollValue = 0.5f;
		GameObject intro = Scenes.Obj("IntroShuttle", null, Track, 0, 300);
		Scenes.Anim("Gfx", intro);
		intro.AddComponent<Animation>();
		intro.AddComponent<IntroShuttle>();

		// Along the track, by z.
		Pickup<LifeOrb>("LifeOrb", 450).Sfx = Scenes.Clip("LifeOrb");
		Pickup<LifeOrb>("LifeOrb", 550).Sfx = Scenes.Clip("LifeOrb");
		Checkpoint checkpoint = Across<Checkpoint>("Checkpoint", 700, 10, true);
		// Its renderer on a child, which Shield moves aside to hide it.
		GameObject shield = Scenes.Obj("Shield", checkpoint.gameObject, 0, 0);
		SphereCollider shieldCollider = shield.AddComponent<SphereCollider>();
		shieldCollider.radius = 16;
		shieldCollider.isTrigger = true;
		Scenes.Anim("Gfx", shield);
		shield.AddComponent<Shield>().sfx = Scenes.Clip("ShieldUp");
		Across<Bump>("Bump", 850, 40, true).Sfx = Scenes.Clip("Bump");
		Across<AbyssCollision>("Abyss", 1000, 120, true).tag = "Abyss";
		// Deep enough to hold a ship that jumped the pit from the bump and lands on it.
		EnergySourceCollision energy = Across<EnergySourceCollision>("EnergySource", 1150, 150, true);
		energy.color = EnergySourceCollision.RED;
		energy.Sfx = Scenes.Clip("Energy");
		if (matrix)
		{
			Firewall firewall = Across<Firewall>("Firewall", 1300, 20, true);
			firewall.num = 1;
			firewall.SfxVesselExplode = Scenes.Clip("Explode");
			firewall.SfxLaserDoorExplosion = Scenes.Clip("LaserDoorExplosion");
		}
		else
		{
			LaserDoor laserDoor = Across<LaserDoor>("LaserDoor", 1300, 10, false);
			laserDoor.color = Vessel.ENERGY_COLOR_RED;
			laserDoor.Sfx = Scenes.Clip("LaserDoor");
		}
		Door door = Across<Door>("Door", 1450, 10, false);
		door.flag = 0;
		door.Sfx = Scenes.Clip("Door");
		SpeedZone speedZone = Across<SpeedZone>("SpeedZone", 1600, 20, true);
		speedZone.speedSetting = new float[] { 6, 8 };
		speedZone.Sfx = Scenes.Clip("SpeedZone");
		Across<WellDone>("WellDone", 1750, 20, true);
		Pickup<SuperLifeOrb>("SuperLifeOrb", 1900).maxlivesSetting = new int[] { 5, 5 };
		if (matrix)
		{
			End<EndOfGame>("EndOfGame", 2100).Sfx = Scenes.Clip("Explode");
			Scenes.Sprite("BrokenMainframe", null, Track, 0, 2400).AddComponent<BrokenMainframeEntity>();
			End<EndShip>("EndShip", 2700).Sfx = Scenes.Clip("EndLevel");
			Chasers();
		}
		else if (pLevel == 10)
		{
			// Its trigger reaches down to where it holds the ship, 164 before it.
			Across<Mainframe>("Mainframe", 2100, 400, true).Sfx = Scenes.Clip("VesselStop");
		}
		else
		{
			Shuttle();
		}

		// Beside the track.
		Box("Wall", 10, 1000, 20, 400, false).AddComponent<DeathCollision>();
		Turret turret = Scenes.Obj("Turret", null, 300, 0, 1100).AddComponent<Turret>();
		turret.tag = "Turret";
		Scenes.Sprite("Gfx", turret.gameObject, 0, 0);
		// Direction 0 fires along +z; the reload time is in seconds.
		turret.reloadtimeSetting = new float[] { 1, 1 };
		turret.Sfx = Scenes.Clip("Bullet");
		Windmill();
		GameObject obstacle = Box("MovingObstacle", 280, 1800, 40, 40, false);
		obstacle.AddComponent<Rigidbody>().isKinematic = true;
		obstacle.AddComponent<DeathCollision>();
		Scenes.Sprite("Gfx", obstacle, 0, 0);
		obstacle.AddComponent<MovingObstacle>().amplitude = 30;
	}

	/// <summary>A box collider 40 high on the ground; the scripts compare boxes in world axes.</summary>
	private static GameObject Box(string pName, float pX, float pZ, float pWidth, float pDepth, bool pTrigger)
	{
		GameObject g = Scenes.Obj(pName, null, pX, 0, pZ);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(pWidth, 40, pDepth);
		box.isTrigger = pTrigger;
		return g;
	}

	/// <summary>Across the track, with a blank animated sprite.</summary>
	private static T Across<T>(string pName, float pZ, float pDepth, bool pTrigger) where T : Component
	{
		GameObject g = Box(pName, Track, pZ, 320, pDepth, pTrigger);
		Scenes.Anim("Gfx", g);
		return g.AddComponent<T>();
	}

	/// <summary>A small trigger on the track, with a blank animated sprite.</summary>
	private static T Pickup<T>(string pName, float pZ) where T : Component
	{
		GameObject g = Box(pName, Track, pZ, 32, 32, true);
		Scenes.Anim("Gfx", g);
		return g.AddComponent<T>();
	}

	/// <summary>The matrix end pieces pull the ship to 128 right of themselves, onto the track.</summary>
	private static T End<T>(string pName, float pZ) where T : Component
	{
		GameObject g = Box(pName, Track - 128, pZ, 320, 20, true);
		g.GetComponent<BoxCollider>().center = new Vector3(128, 0, 0);
		Scenes.Sprite("Gfx", g, 128, 0);
		return g.AddComponent<T>();
	}

	private static void Ship(bool pMatrix)
	{
		// Turned as the sprites are, so the graphics' local z is the height towards the camera.
		GameObject ship = Scenes.Obj("VesselEntity", null, Track, 0, 300);
		ship.transform.rotation = Quaternion.Euler(90, 0, 0);
		ship.tag = "Player";
		ship.layer = Constants.LayerVessel;
		ship.AddComponent<Rigidbody>().drag = 1;
		ship.AddComponent<SphereCollider>().radius = 20;
		Vessel vessel = ship.AddComponent<Vessel>();
		vessel.Gfx = Scenes.Obj("Gfx", ship, 0, 0, -90);
		vessel.GfxPuck = Scenes.Anim("GfxPuck", vessel.Gfx);
		vessel.GfxShield = Scenes.Anim("GfxShield", vessel.Gfx);
		vessel.GfxEnergy = Scenes.Anim("GfxEnergy", vessel.Gfx);
		vessel.SfxExtraLife = Scenes.Clip("ExtraLife");
		vessel.SfxExplode = Scenes.Clip("Explode");
		if (pMatrix)
		{
			ship.AddComponent<MeshDistortionParent>();
		}
	}

	/// <summary>The camera looks down on the track; the HUD and its screens lie in its view.</summary>
	private static void CameraAndHud()
	{
		GameObject camera = Scenes.MainCamera(Track, 500, 300);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<CameraFollow>();
		GameObject hud = Scenes.Obj("Hud", camera, 0, 0, 100);
		Hud h = hud.AddComponent<Hud>();
		GameObject lives = Scenes.Mesh("Lives", hud, 140, 215, "");
		GameObject orbs = Scenes.Mesh("Orbs", hud, -100, 215, "");
		GameObject lifeOrbIcon = Scenes.Sprite("LifeOrbIcon", hud, -140, 215);
		GameObject livesIcon = Scenes.Sprite("LivesIcon", hud, 100, 215);

		// Each screen shown over another lies nearer the camera.
		GameObject pause = Scenes.Obj("PauseScreen", hud, 0, 0, -10);
		PauseScreen pauseScreen = pause.AddComponent<PauseScreen>();
		pauseScreen.lblTitle = Scenes.Text("Title", pause, 0, 150, "");
		pauseScreen.btn0 = Scenes.Button("Resume", pause, 0, 60, "");
		pauseScreen.btn1 = Scenes.Button("Options", pause, 0, 20, "");
		pauseScreen.btn2 = Scenes.Button("Restart", pause, 0, -20, "");
		pauseScreen.btn3 = Scenes.Button("MainMenu", pause, 0, -60, "");
		Scenes.Options<IngameOptionScreen>(hud, -20);
		Scenes.Calibrate(hud, -30);
		Scenes.Confirm<ConfirmScreen>(hud, -40);
		h.GfxTextLives = lives;
		h.GfxTextOrbs = orbs;
		h.GfxIconLifeOrb = lifeOrbIcon;
		h.GfxIconLives = livesIcon;
	}

	/// <summary>The pooled entities, as prefabs.</summary>
	private static void Pool()
	{
		ObjectPool pool = Scenes.Obj("ObjectPool", null, 0, 0).AddComponent<ObjectPool>();
		GameObject message = Scenes.Mesh("TextMessage", null, 0, 0, "");
		TextMessage textMessage = message.AddComponent<TextMessage>();
		textMessage.GfxFlare = Scenes.Anim("Flare", message).GetComponent<tk2dAnimatedSprite>();
		textMessage.GfxGlow = Scenes.Anim("Glow", message).GetComponent<tk2dAnimatedSprite>();
		GameObject blast = Scenes.Obj("Blast", null, 0, 0);
		Scenes.Sprite("Gfx", blast, 0, 0);
		GameObject bullet = Scenes.Obj("Bullet", null, 0, 0);
		bullet.layer = Constants.LayerBullets;
		bullet.tag = Constants.TagBullet;
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<SphereCollider>().radius = 8;
		Bullet shot = bullet.AddComponent<Bullet>();
		shot.Gfx = Scenes.Sprite("Gfx", bullet, 0, 0);
		shot.Sfx = Scenes.Clip("BulletDie");
		pool.Entries = new ObjectPool.ObjectPoolEntry[]
		{
			Entry(textMessage, 2),
			Entry(Scenes.Mesh("TextEntity", null, 0, 0, "").AddComponent<TextEntity>(), 4),
			Entry(Scenes.Mesh("TextAttachedEntity", null, 0, 0, "").AddComponent<TextAttachedEntity>(), 2),
			Entry(Scenes.Mesh("ShieldMessage", null, 0, 0, "").AddComponent<ShieldMessage>(), 2),
			Entry(Scenes.Mesh("ShieldMessageDown", null, 0, 0, "").AddComponent<ShieldMessageDown>(), 2),
			Entry(WithAnim<Particle>("Particle"), 10),
			Entry(WithAnim<Shockwave>("Shockwave"), 6),
			Entry(blast.AddComponent<Blast>(), 4),
			Entry(shot, 6),
		};
	}

	private static T WithAnim<T>(string pName) where T : Entity
	{
		GameObject g = Scenes.Obj(pName, null, 0, 0);
		Scenes.Anim("Gfx", g);
		return g.AddComponent<T>();
	}

	private static ObjectPool.ObjectPoolEntry Entry(Entity pPrefab, int pCount)
	{
		Scenes.Prefab(pPrefab.gameObject);
		return new ObjectPool.ObjectPoolEntry { Prefab = pPrefab, Count = pCount };
	}

	/// <summary>The shuttle that catches the ship at the end, holding the level's end.</summary>
	private static void Shuttle()
	{
		OutroShuttle shuttle = Across<OutroShuttle>("OutroShuttle", 2100, 40, true);
		shuttle.GfxShuttle = Scenes.Sprite("Shuttle", shuttle.gameObject, 0, 0);
		shuttle.GfxShuttleLeft = Scenes.Sprite("ShuttleLeft", shuttle.gameObject, -168, 64);
		shuttle.GfxShuttleRight = Scenes.Sprite("ShuttleRight", shuttle.gameObject, 100, 64);
		shuttle.SfxClaws = Scenes.Clip("Claws");
		shuttle.SfxFlyAway = Scenes.Clip("FlyAway");
		shuttle.SfxVesselStop = Scenes.Clip("VesselStop");
		shuttle.gameObject.AddComponent<Animation>();
		shuttle.gameObject.AddComponent<EndOfLevel>().Sfx = Scenes.Clip("EndOfLevel");
	}

	/// <summary>
	/// Its rods turn on the x-z plane and stop short of the track: with three bullets a rod they sweep
	/// out to x = 116, the ship's edge on the track is at x = 140.
	/// </summary>
	private static void Windmill()
	{
		GameObject g = Box("Windmill", 20, 1650, 300, 300, true);
		g.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject arms = Scenes.Obj("Arms", g, 0, 0);
		for (int i = 0; i < 3; i++)
		{
			Scenes.Sprite("Rod" + i, arms, 0, 0).transform.localRotation = Quaternion.AngleAxis(120 * i, Vector3.forward);
		}
		Windmill windmill = g.AddComponent<Windmill>();
		windmill.Arms = arms;
		windmill.numberOfRods = 3;
		windmill.numberOfBullets = 3;
		windmill.Sfx = Scenes.Clip("Windmill");
	}

	/// <summary>Chasers spawn at 128 right of the spawner and run up the track.</summary>
	private static void Chasers()
	{
		GameObject chaser = Scenes.Obj("MatrixChaser", null, 0, 0);
		chaser.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = chaser.AddComponent<BoxCollider>();
		box.size = new Vector3(32, 40, 32);
		box.isTrigger = true;
		Scenes.Anim("Gfx", chaser);
		chaser.AddComponent<MatrixChaser>();
		Scenes.Obj("MatrixChaserSpawn", null, 32, 0, 100).AddComponent<MatrixChaserSpawn>().MatrixChaserPrefab = Scenes.Prefab(chaser);
	}
}
