/*
 * Builds, in code, the objects that the game would load from its scene: a game controller with a
 * sound manager and a player, plus the effects handler, edit panel, unlocker and button, with the
 * fields they read filled in. Components come from AddComponent, so a MonoBehaviour's Awake runs
 * before any of its fields are set, and its Start waits for the next Clock.Advance, when those
 * fields are in place. The example and each test build a new Scene and then advance the clock.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.ThunderAndLightning;
using static Constants;

// The game's scene, built in code as the scene file would hold it, with the inspector's fields set.
// Each minimap group holds its own map item.
public class Scene {

	public GameController game;
	public EffectsHandler effects;
	public EditPanel editPanel;
	public DependentUnlocker unlocker;
	public EnableDisableButton button;

	public Scene()
	{
		// GameController's Awake makes it the shared instance, so each new Scene replaces the one
		// before it.
		game = Make<GameController> ("GameController");
		game.soundManager = game.gameObject.AddComponent<SoundManager> ();
		game.player = Make<Player> ("Player");
		game.player.faceTransform = new GameObject ("Face").transform;
		game.player.faceTransform.parent = game.player.transform;
		// Face is the player's first child and sits at height 1.5; the tests expect the thunder
		// propeller to take this position as child 1.
		game.player.faceTransform.position = new Vector3 (0f, 1.5f, 0f);

		effects = Make<EffectsHandler> ("Effects");
		// Rain carries a sound and Snow does not, so the tests read the rain volume from index 0.
		effects.rainEffects = new GameObject[] { Effect ("Rain", true), Effect ("Snow", false) };
		effects.thunderboltEffect = Effect ("Thunderbolt", true);
		effects.heartEffect = Effect ("Heart", true);
		effects.floorEffect = Effect ("Floor", false);
		effects.electricityPropellerPrefab = Make<Propeller> ("ElectricityPropeller");
		effects.thunderAndLightening = Make<ThunderAndLightningScript> ("Lightning");
		effects.thunderAndLightening.gameObject.AddComponent<AudioSource> ();
		// With these values the tests expect the first rain to start between 119 s and 130 s and
		// to end by 160 s, and the next one to start between 1018 s and 1022 s.
		effects.firstRainTime = 2f;
		effects.otherRainTime = 15f;
		effects.rainDuration = 0.5f;

		editPanel = Make<EditPanel> ("EditPanel");
		editPanel.mats = new MaterialCollection[] { Mats ("Spring"), Mats ("Autumn") };
		editPanel.avatarRenderer = new RendererCollection {
			plantRenderer = Make<Renderer> ("Plant"),
			flowersRenderers = new Renderer[] { Make<Renderer> ("Flower1"), Make<Renderer> ("Flower2") },
			leavesRenderers = new Renderer[] { Make<Renderer> ("Leaves") },
			teethRenderers = new Renderer[] { Make<Renderer> ("Teeth") }
		};
		editPanel.modelAnimator = Make<Animator> ("Model");

		unlocker = Make<DependentUnlocker> ("Unlocker");
		// Giant's unlock group hangs on clan 1 and Witch's on clan 2.
		unlocker.dependentBossItems = new DependentBossObject[] { Boss (EnemyBossType.Giant, 1), Boss (EnemyBossType.Witch, 2) };
		unlocker.dependentEnemyClanItems = new DependentEnemyClanObject[] {
			new DependentEnemyClanObject { myClanNumber = 1, myMapItem = Make<bl_MiniMapItem> ("Clan1Group"), superBossData = new SuperBossData[] { SuperBoss (EnemyBossType.Dragon) } },
			new DependentEnemyClanObject { myClanNumber = 2, myMapItem = Make<bl_MiniMapItem> ("Clan2Group"), superBossData = new SuperBossData[] { SuperBoss (EnemyBossType.Giant), SuperBoss (EnemyBossType.Dragon) } }
		};
		foreach (DependentEnemyClanObject clan in unlocker.dependentEnemyClanItems) {
			// This is set after the initializer because each group is its map item's own object
			// and exists only once Make has run.
			clan.myGroup = clan.myMapItem.gameObject;
		}

		button = Make<EnableDisableButton> ("Button");
		button.images = new Image[] { Make<Image> ("Background"), Make<Image> ("Icon") };
		button.text = Make<Text> ("Label");
		button.text.color = new Color (1f, 1f, 1f);
		button.button = button.gameObject.AddComponent<Button> ();
		// The tests expect Enable(false) to turn every image and the text to this color, and
		// Enable(true) to restore the white text set above.
		button.disabledColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	}

	static T Make<T>(string name) where T : Component, new()
	{
		return new GameObject (name).AddComponent<T> ();
	}

	/// <summary>
	/// Effects start inactive, and only Rain, Thunderbolt and Heart get an AudioSource.
	/// </summary>
	static GameObject Effect(string name, bool withSound)
	{
		GameObject effect = new GameObject (name);
		effect.SetActive (false);
		if (withSound) {
			effect.AddComponent<AudioSource> ();
		}
		return effect;
	}

	static DependentBossObject Boss(EnemyBossType type, int unlockClan)
	{
		// Objects are named from the type, for example GiantGroup and GiantUnlockGroup.
		DependentBossObject boss = new DependentBossObject { myBossType = type, myMapItem = Make<bl_MiniMapItem> (type + "Group"), unlockEnemyClanNumber = unlockClan, unlockMapItem = Make<bl_MiniMapItem> (type + "UnlockGroup") };
		boss.myGroup = boss.myMapItem.gameObject;
		boss.unlockGroup = boss.unlockMapItem.gameObject;
		return boss;
	}

	static SuperBossData SuperBoss(EnemyBossType type)
	{
		bl_MiniMapItem mapItem = Make<bl_MiniMapItem> ("Super" + type + "Group");
		return new SuperBossData { mainGroup = mapItem.gameObject, mapItem = mapItem, dependentType = type };
	}

	static MaterialCollection Mats(string name)
	{
		// Only the plant material is named, to show which set is worn; the four are separate
		// instances, so Assert.Same can tell the sets apart.
		return new MaterialCollection { plantMat = new Material { name = name }, flowersMat = new Material (), leavesMat = new Material (), teethMat = new Material () };
	}
}
