/*
 * Drives the scripts through the example's Scene on the static Clock. Each test gets cleared
 * PlayerPrefs and a new scene, sets the saved state it needs, then advances the clock and checks
 * map groups, avatar materials, the animator, rain and lightning, sound volumes, effect lifetimes
 * and button colors. Clock time is never reset, so the times below count from each scene's
 * creation. Dispose destroys the effects handler, which ends its timers on the clock.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Constants;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds the example's scene and sets the kill state it needs before the clock's first step.
public class JobTests : IDisposable {

	readonly Scene scene;

	public JobTests()
	{
		// The prefs are cleared before the scene is built, and each test writes its state before
		// its first Advance, when Start runs.
		PlayerPrefs.DeleteAll ();
		scene = new Scene ();
	}

	public void Dispose()
	{
		// Stops this scene's rain, so it does not strike in later tests.
		UnityEngine.Object.Destroy (scene.effects.gameObject);
	}

	// Boss items (group, unlock group), then clans (group, super bosses): 1 shown, 0 hidden, ? where the map item disagrees.
	string Map()
	{
		// For example, a shown group with a disabled map item prints "?".
		Func<GameObject, bl_MiniMapItem, string> on = (g, m) => g.activeSelf != m.enabled ? "?" : g.activeSelf ? "1" : "0";
		return string.Join (" ", scene.unlocker.dependentBossItems.Select (b => on (b.myGroup, b.myMapItem) + on (b.unlockGroup, b.unlockMapItem))
			.Concat (scene.unlocker.dependentEnemyClanItems.Select (c => on (c.myGroup, c.myMapItem) + string.Concat (c.superBossData.Select (s => on (s.mainGroup, s.mapItem))))));
	}

	[Fact]
	public void LoadSetsGroupsFromKillState()
	{
		Controller.SetEnemyClanKilled (2);
		Controller.SetBossKilled (EnemyBossType.Giant);
		Clock.Advance (0.2f);
		// At 0.2 s nothing has been hidden yet, and every group still shows.
		Assert.Equal ("11 11 11 111", Map ());
		Clock.Advance (0.1f);
		// Giant was killed, so its group hides and its unlock group stays; clan 2 was killed, so
		// its group hides and both super bosses stay.
		Assert.Equal ("01 10 10 011", Map ());
	}

	[Fact]
	public void LoadKeepsGroupsOfKilledUnlockClanAndSuperBossOff()
	{
		Controller.SetBossKilled (EnemyBossType.Witch);
		Controller.SetEnemyClanKilled (2);
		Controller.SetSuperBossKilled (EnemyBossType.Giant);
		Clock.Advance (1f);
		// The Witch was killed, but its unlock clan 2 was killed too, so its unlock group stays
		// off; the killed Giant super boss leaves only Dragon showing in clan 2.
		Assert.Equal ("10 00 10 001", Map ());
	}

	[Fact]
	public void UnlockBossItemOpensUnlockGroupAfterDelay()
	{
		Clock.Advance (1f);
		scene.unlocker.UnlockBossItem (EnemyBossType.Witch);
		Clock.Advance (599f);
		// The call came at 1 s, so 599 s later the unlock group is still hidden, and it shows at
		// exactly 600 s.
		Assert.Equal ("10 10 10 100", Map ());
		Clock.Advance (1f);
		Assert.Equal ("10 11 10 100", Map ());
	}

	[Fact]
	public void UnlockEnemyClanItemOpensEverySuperBossAfterDelay()
	{
		Clock.Advance (1f);
		scene.unlocker.UnlockEnemyClanItem (2);
		Clock.Advance (600f);
		Assert.Equal ("10 10 10 111", Map ());
	}

	[Fact]
	public void DestroyedUnlockerLeavesGroupLocked()
	{
		Clock.Advance (1f);
		scene.unlocker.UnlockBossItem (EnemyBossType.Witch);
		// Destroy drops every clock entry owned by the object's MonoBehaviours, so the pending
		// unlock never runs.
		UnityEngine.Object.Destroy (scene.unlocker.gameObject);
		Clock.Advance (601f);
		Assert.Equal ("10 10 10 100", Map ());
	}

	static void AssertAvatarWears(EditPanel editPanel, int set)
	{
		MaterialCollection mats = editPanel.mats[set];
		RendererCollection avatar = editPanel.avatarRenderer;
		Assert.Same (mats.plantMat, avatar.plantRenderer.material);
		Assert.All (avatar.flowersRenderers, r => Assert.Same (mats.flowersMat, r.material));
		Assert.All (avatar.leavesRenderers, r => Assert.Same (mats.leavesMat, r.material));
		Assert.All (avatar.teethRenderers, r => Assert.Same (mats.teethMat, r.material));
	}

	[Fact]
	public void EditPanelStartAppliesStoredSet()
	{
		Controller.SetAvatarMatIndex (1);
		// Advancing by zero still runs the Start calls queued at delay 0, which read index 1.
		Clock.Advance (0f);
		AssertAvatarWears (scene.editPanel, 1);
	}

	[Fact]
	public void MatButtonPressedAppliesAndStoresSet()
	{
		Clock.Advance (0f);
		scene.editPanel.MatButtonPressed (1);
		AssertAvatarWears (scene.editPanel, 1);
		Assert.Equal (1, Controller.GetAvatarMatIndex ());
		// The panel holds two sets, so index 2 throws, and the stored index must stay 1.
		Assert.Throws<IndexOutOfRangeException> (() => scene.editPanel.MatButtonPressed (2));
		Assert.Equal (1, Controller.GetAvatarMatIndex ());
	}

	[Fact]
	public void AnimationTurnsAnimatorOnAndOff()
	{
		scene.editPanel.StartAnimation ();
		Assert.True (scene.editPanel.modelAnimator.enabled);
		scene.editPanel.StopAnimation ();
		Assert.False (scene.editPanel.modelAnimator.enabled);
	}

	[Fact]
	public void RainComesOnTimeWithLightning()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// Counts the active rain objects and, from the captured lines, each lightning strike.
		Func<string> rainAndStrikes = () => scene.effects.rainEffects.Count (r => r.activeSelf) + " " + (output.ToString ().Split ('\n').Length - 1);
		try {
			Clock.Advance (119f);
			Assert.Equal ("0 0", rainAndStrikes ());
			Clock.Advance (11f);
			// At 130 s one rain is falling and two strikes have printed; by 160 s it is over, with
			// five in all, and the next rain has begun by 1022 s.
			Assert.Equal ("1 2", rainAndStrikes ());
			Clock.Advance (30f);
			Assert.Equal ("0 5", rainAndStrikes ());
			Clock.Advance (858f);
			Assert.Equal ("0 5", rainAndStrikes ());
			Clock.Advance (4f);
			Assert.Equal ("1 5", rainAndStrikes ());
		} finally {
			// Console output belongs to the whole process, so it is put back even when an assert
			// fails.
			Console.SetOut (console);
		}
	}

	// The scene's effects that hold a sound.
	float[] Volumes()
	{
		EffectsHandler e = scene.effects;
		// Distinct makes a one-element result mean that all four sources share that volume.
		return new[] { e.rainEffects[0], e.thunderboltEffect, e.heartEffect, e.thunderAndLightening.gameObject }.Select (g => g.GetComponent<AudioSource> ().volume).Distinct ().ToArray ();
	}

	[Fact]
	public void EffectsFollowSfxVolume()
	{
		// The volume is saved before the first Advance, so it is in place when Start runs.
		Controller.SetSFXValue (0.3f);
		Clock.Advance (1f);
		Assert.Equal (new[] { 0.3f }, Volumes ());
		scene.game.soundManager.SetSFXVolume (0.7f);
		Assert.Equal (new[] { 0.7f }, Volumes ());
	}

	[Fact]
	public void DestroyedEffectsHandlerIgnoresVolume()
	{
		Clock.Advance (1f);
		UnityEngine.Object.Destroy (scene.effects.gameObject);
		scene.game.soundManager.SetSFXVolume (0.2f);
		// The sources keep the AudioSource default of 1, so the destroyed handler must not have
		// applied 0.2.
		Assert.Equal (new[] { 1f }, Volumes ());
	}

	[Fact]
	public void ThunderEffectTravelsWithPlayerAndGoes()
	{
		Clock.Advance (1f);
		scene.effects.ShowThunderEffect ();
		Transform player = scene.game.player.transform;
		Propeller propeller = player.GetChild (1).GetComponent<Propeller> ();
		Assert.Equal (scene.game.player.faceTransform.position, propeller.transform.position);
		player.position = new Vector3 (2f, 0f, 0f);
		// The propeller is parented to the player, so it follows the move: x becomes 2 and y stays
		// at the face's 1.5.
		Assert.Equal (new Vector3 (2f, 1.5f, 0f), propeller.transform.position);
		Clock.Advance (3.9f);
		Assert.True (propeller);
		Clock.Advance (0.1f);
		// Created at 1 s, the propeller is still there at 4.9 s and destroyed at 5 s.
		Assert.False (propeller);
	}

	[Fact]
	public void HeartAndFloorEffectsHideAfterFourSeconds()
	{
		Clock.Advance (1f);
		scene.effects.ShowHeartEffect ();
		scene.effects.ShowFloorEffect ();
		Clock.Advance (2f);
		scene.effects.ShowHeartEffect ();
		scene.effects.ShowFloorEffect ();
		Clock.Advance (3.9f);
		Assert.True (scene.effects.heartEffect.activeSelf && scene.effects.floorEffect.activeSelf);
		Clock.Advance (0.1f);
		// Showing both effects again at 3 s must push their hiding to 7 s, so the hide due at 5 s
		// from the first call must not take effect.
		Assert.False (scene.effects.heartEffect.activeSelf || scene.effects.floorEffect.activeSelf);
	}

	[Fact]
	public void ButtonGreysOutAndComesBack()
	{
		EnableDisableButton b = scene.button;
		Func<Color[]> colors = () => b.images.Select (i => i.color).Append (b.text.color).ToArray ();
		Color[] normal = colors ();
		b.Init ();
		b.Enable (false);
		Assert.All (colors (), c => Assert.Equal (b.disabledColor, c));
		Assert.False (b.button.interactable);
		b.Enable (true);
		// Enable(true) brings back exactly the colors read before Init.
		Assert.Equal (normal, colors ());
		Assert.True (b.button.interactable);
	}
}
