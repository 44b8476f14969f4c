/*
 * xUnit tests for a set of toolkit components and lookup tables, run against a simulated engine
 * where Engine.Frame advances one frame and Player.Wait advances time. Scene tests start with
 * Engine.Reset, build GameObjects, step frames and then check transforms, materials or active
 * flags. Small table subclasses derive every entry's value from its threshold, so a result shows
 * which entry was chosen. MakePositionAnim and XAfter work as a pair: one sets up the animation,
 * the other steps frames cumulatively and reads x.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolkitTests
{
	/// <summary>
	/// The red channel equals the threshold, so a returned colour shows which entry was picked,
	/// e.g. threshold 2 gives red 2.
	/// </summary>
	class ColorTable : DataFloatToColorTable
	{
		public ColorTable(params float[] thresholds) { Table = thresholds.Select(t => new DataFloatToColor { ValueThreshold = t, ColorValue = new Color(t, 0f, 0f, 1f) }).ToList(); }
	}

	class FloatTable : DataFloatToFloatTable
	{
		public FloatTable(params float[] thresholds) { Table = thresholds.Select(t => new DataFloatToFloat { ValueThreshold = t, FloatValue = t * 10f }).ToList(); }
	}

	class IntTable : DataFloatToIntTable
	{
		/// <summary>
		/// The cast applies to t before the multiply, so a threshold of 2 gives 20 and 1.5 would
		/// give 10.
		/// </summary>
		public IntTable(params float[] thresholds) { Table = thresholds.Select(t => new DataFloatToInt { ValueThreshold = t, IntValue = (int)t * 10 }).ToList(); }
	}

	class StringTable : DataFloatToStringTable
	{
		public StringTable(params float[] thresholds) { Table = thresholds.Select(t => new DataFloatToString { ValueThreshold = t, StringValue = "s" + t }).ToList(); }
	}

	/// <summary>
	/// Calls Engine.Reset itself, so a second call in one test starts from an empty scene.
	/// </summary>
	static TPPositionAnim MakePositionAnim(bool smooth, float timeOffset, bool playing = true)
	{
		Engine.Reset();
		GameObject go = new GameObject("Anim");
		// The object is activated only after every field is set, so the component becomes active
		// with the configured values.
		go.SetActive(false);
		TPPositionAnim anim = go.AddComponent<TPPositionAnim>();
		// The swing runs along x from 0 to 2.
		anim.posBOffset = new Vector3(2f, 0f, 0f);
		anim.IsSmooth = smooth;
		anim.TimeOffset = timeOffset;
		anim.IsInitiallyPlaying = playing;
		go.SetActive(true);
		return anim;
	}

	/// <summary>
	/// Frames add up across calls, so consecutive calls on one anim read later and later points of
	/// the motion.
	/// </summary>
	static float XAfter(TPPositionAnim anim, int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
		return anim.transform.position.x;
	}

	[Fact]
	public void FollowTargetFollowsOnTheChosenAxesAndWithoutTargetDisablesItself()
	{
		Engine.Reset();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(1f, 2f, 3f);
		TPFollowTarget follower = new GameObject("Follower").AddComponent<TPFollowTarget>();
		follower.Target = target;
		follower.FollowOnAxes = new TPFollowTarget.AllowedAxes { X = true, Z = true };
		TPFollowTarget lost = new GameObject("Lost").AddComponent<TPFollowTarget>();
		Engine.Frame();
		Assert.Equal(new Vector3(1f, 0f, 3f), follower.transform.position);
		Assert.False(lost.enabled);
	}

	[Fact]
	public void PositionAnimSwingsBetweenStartAndOffsetAndItsTimeOffsetShiftsOnlyTheFirstLeg()
	{
		// The expected values imply a 60-frame leg. An offset of 0.5 starts at x = 1, so 15 frames
		// later it is at 1.5 and by 30 it reaches 2. The return leg then runs its full 60 frames:
		// 1.5 after 15 more, 0 after 45 more.
		TPPositionAnim anim = MakePositionAnim(false, 0.5f);
		Assert.Equal(1.5f, XAfter(anim, 15), 3);
		Assert.Equal(2f, XAfter(anim, 15), 3);
		Assert.Equal(1.5f, XAfter(anim, 15), 3);
		Assert.Equal(0f, XAfter(anim, 45), 3);
		// With IsInitiallyPlaying false, a position set by hand stays put.
		TPPositionAnim still = MakePositionAnim(false, 0f, false);
		still.transform.position = new Vector3(1f, 0f, 0f);
		Assert.Equal(1f, XAfter(still, 15));
	}

	[Fact]
	public void SmoothLegsEaseBothEnds()
	{
		TPPositionAnim anim = MakePositionAnim(true, 0f);
		// A quarter of a leg eased as 3t²−2t³ at t = 0.25 gives 0.15625 of the 2-unit swing. The
		// second check lands 15 frames into the return leg.
		Assert.Equal(2f * 0.15625f, XAfter(anim, 15), 3);
		Assert.Equal(2f - 2f * 0.15625f, XAfter(anim, 45 + 15), 3);
	}

	[Fact]
	public void BillboardFacesItsCameraAndFollowsACameraSwitch()
	{
		Engine.Reset();
		Camera front = new GameObject("Front").AddComponent<Camera>();
		front.gameObject.tag = "MainCamera";
		front.transform.position = new Vector3(0f, 0f, 10f);
		Camera back = new GameObject("Back").AddComponent<Camera>();
		back.transform.position = new Vector3(0f, 0f, -10f);
		TPBillboard billboard = new GameObject("Billboard").AddComponent<TPBillboard>();
		// The camera tagged MainCamera is used first, and a billboard at the origin facing z = 10
		// keeps the identity rotation.
		Engine.Frame();
		Assert.Equal(Quaternion.identity, billboard.transform.rotation);
		TPBillboard.SetCamForAllTPBillboards(back);
		Engine.Frame();
		// y = 1, w = 0 is a half turn about the y axis, facing the camera at z = −10.
		Assert.Equal(1f, billboard.transform.rotation.y, 5);
		Assert.Equal(0f, billboard.transform.rotation.w, 5);
	}

	[Fact]
	public void TextureOffsetScrollsEachFrame()
	{
		Engine.Reset();
		GameObject go = new GameObject("Water");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<TPAnimTextureOffset>().SpeedMultiplier = 2f;
		for (int i = 0; i < 3; i++)
			Engine.Frame();
		// 0.6 after 3 frames at multiplier 2 means 0.1 per frame per unit of SpeedMultiplier.
		Assert.Equal(0.6f, go.GetComponent<SpriteRenderer>().material.mainTextureOffset.x, 5);
	}

	[Fact]
	public void InfoScreenshotShowsItsPanelForTwoSeconds()
	{
		Engine.Reset();
		GameObject panel = new GameObject("Info");
		panel.SetActive(false);
		panel.AddComponent<InfoScreenshot>().show();
		Assert.True(panel.activeSelf);
		Player.Wait(1.9f);
		Assert.True(panel.activeSelf);
		Player.Wait(0.2f);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void TablesTakeTheFirstEntryAtOrAboveTheValue()
	{
		// Value 1 equals the first threshold and takes it; 1.5 lies past 1, so it takes the entry
		// at 2.
		Assert.Equal(new Color(1f, 0f, 0f, 1f), new ColorTable(1f, 2f).GetColorForValue(1f));
		Assert.Equal(20f, new FloatTable(1f, 2f).GetFloatForValue(1.5f));
		Assert.Equal(10, new IntTable(1f, 2f).GetIntForValue(1f));
		Assert.Equal("s2", new StringTable(1f, 2f).GetStringForValue(1.5f));
	}

	[Fact]
	public void TablesFallBackToTheLastEntryWithAWarning()
	{
		List<object> found = new List<object>();
		string logged = GameTests.Logged(delegate
		{
			found.Add(new ColorTable(1f, 2f).GetColorForValue(3f));
			found.Add(new FloatTable(1f, 2f).GetFloatForValue(3f));
			found.Add(new IntTable(1f, 2f).GetIntForValue(3f));
			found.Add(new StringTable(1f, 2f).GetStringForValue(3f));
		});
		Assert.Equal(new object[] { new Color(2f, 0f, 0f, 1f), 20f, 20, "s2" }, found);
		// Splitting the captured log on the message counts one warning per lookup.
		Assert.Equal(4, logged.Split("Warning: No entry found").Length - 1);
	}

	[Fact]
	public void ColorTableTellsTheFirstAndLastEntries()
	{
		ColorTable table = new ColorTable(1f, 2f, 3f);
		// 5 lies beyond the table and falls back to the last entry, which IsLastOfTable reports as
		// last.
		Assert.Equal(new[] { true, false, false }, new[] { 0.5f, 2f, 5f }.Select(table.IsFirstOfTable));
		Assert.Equal(new[] { false, false, true }, new[] { 0.5f, 2f, 5f }.Select(table.IsLastOfTable));
	}

	[Fact]
	public void IntTableGivesTheThresholdsAroundAValue()
	{
		IntTable table = new IntTable(1f, 2f, 3f);
		// Below the first threshold the lower bound is 0; a value equal to a threshold pairs it
		// with the one before.
		Assert.Equal(new Vector2(0f, 1f), table.GetEncapsulatingThresholdsForValue(0.5f));
		Assert.Equal(new Vector2(1f, 2f), table.GetEncapsulatingThresholdsForValue(2f));
		// Lookups past the end warn, so the log is captured here and not checked.
		GameTests.Logged(delegate
		{
			Assert.Equal(new Vector2(2f, 3f), table.GetEncapsulatingThresholdsForValue(5f));
			Assert.Equal(new Vector2(1f, 2f), new IntTable(1f, 2f).GetEncapsulatingThresholdsForValue(5f));
		});
	}
}
