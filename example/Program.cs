// The engine's part: builds the scene, steps the clock and calls each job once, as the game would.
using System;
using System.Linq;
using UnityEngine;
using static Constants;

// Saved kill state goes in before the scene exists, so it is already stored when the clock's first
// step runs the scene's Start methods.
Controller.SetEnemyClanKilled (2);
Controller.SetBossKilled (EnemyBossType.Giant);
// Each MonoBehaviour's Awake runs while the scene is built, and each Start waits for the next
// Clock.Advance.
Scene scene = new Scene ();
// The tests expect the saved state to reach the map between 0.2 s and 0.3 s, so one second is
// enough before the first print.
Clock.Advance (1f);
PrintMap ("Loaded, clan 2 and boss Giant killed:");
// Both unlocks are called at 1 s, and the tests expect each to land exactly 600 s after its call.
scene.unlocker.UnlockBossItem (EnemyBossType.Witch);
scene.unlocker.UnlockEnemyClanItem (1);
Console.WriteLine ("UnlockBossItem(Witch), UnlockEnemyClanItem(1): they unlock in 10 minutes");

EditPanel panel = scene.editPanel;
Console.Write ("Plant wears " + panel.avatarRenderer.plantRenderer.material.name);
// Set 1 is the Autumn set in Scene, so the plant moves from Spring to Autumn and 1 is saved as the
// avatar index.
panel.MatButtonPressed (1);
Console.WriteLine ("; MatButtonPressed(1): " + panel.avatarRenderer.plantRenderer.material.name + ", stored " + Controller.GetAvatarMatIndex ());
panel.StartAnimation ();
Console.Write ("StartAnimation: animator " + panel.modelAnimator.enabled);
panel.StopAnimation ();
Console.WriteLine ("; StopAnimation: " + panel.modelAnimator.enabled);

EffectsHandler effects = scene.effects;
effects.ShowThunderEffect ();
effects.ShowHeartEffect ();
effects.ShowFloorEffect ();
// Child 0 of the player is Face, so the propeller that ShowThunderEffect attaches is child 1.
Propeller propeller = scene.game.player.transform.GetChild (1).GetComponent<Propeller> ();
Console.WriteLine ("Effects: propeller at height " + propeller.transform.position.y + ", heart " + effects.heartEffect.activeSelf + ", floor " + effects.floorEffect.activeSelf);
Clock.Advance (4f);
// The clock now reads 5 s, 4 s after the effects were shown at 1 s, so the destroyed check on the
// propeller and both flags are expected to be false.
Console.WriteLine ("4 s later: propeller " + (bool)propeller + ", heart " + effects.heartEffect.activeSelf + ", floor " + effects.floorEffect.activeSelf);
scene.game.soundManager.SetSFXVolume (0.4f);
// SetSFXVolume saves 0.4 and raises AdjustVolume, which the tests expect to reach every effect's
// AudioSource.
Console.WriteLine ("SFX volume 0.4: rain sound " + effects.rainEffects[0].GetComponent<AudioSource> ().volume);

EnableDisableButton button = scene.button;
// Init comes before Enable, as in the tests, which expect Enable(true) to bring back the colors
// that were there before Init.
button.Init ();
button.Enable (false);
Console.Write ("Button Enable(false): interactable " + button.button.interactable + ", text alpha " + button.text.color.a);
button.Enable (true);
Console.WriteLine ("; Enable(true): " + button.button.interactable + ", " + button.text.color.a);

// 5 + 125 gives 130 s, by which the tests expect the first rain to have started.
Clock.Advance (125f);
Console.WriteLine ("130 s, raining: " + string.Join (", ", effects.rainEffects.Where (r => r.activeSelf).Select (r => r.name)));
Clock.Advance (60f);
Console.WriteLine ("190 s, raining: " + effects.rainEffects.Any (r => r.activeSelf));
// At 610 s more than 600 s have passed since the 1 s unlock calls, so Witch's unlock group and
// clan 1's super boss should now show.
Clock.Advance (420f);
PrintMap ("610 s:");

void PrintMap(string title)
{
	Console.WriteLine (title);
	foreach (DependentBossObject b in scene.unlocker.dependentBossItems) {
		Console.WriteLine ("  " + State (b.myGroup, b.myMapItem) + ", " + State (b.unlockGroup, b.unlockMapItem));
	}
	foreach (DependentEnemyClanObject c in scene.unlocker.dependentEnemyClanItems) {
		Console.WriteLine ("  " + State (c.myGroup, c.myMapItem) + ", " + string.Join (", ", c.superBossData.Select (s => State (s.mainGroup, s.mapItem))));
	}
}

string State(GameObject group, bl_MiniMapItem mapItem)
{
	// A group's active flag and its map item's enabled flag are set apart, so both are printed.
	return group.name + (group.activeSelf ? " on" : " off") + (mapItem.enabled ? "/on map" : "/off map");
}
