using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CupsTests
{
	readonly ITestOutputHelper output;
	public CupsTests(ITestOutputHelper o) { output = o; }

	void Dump(string s) { output.WriteLine(s); }

	void Tree(Transform t, string ind)
	{
		string comps = "";
		foreach (var c in t.GetComponentsInChildren<Component>(true)) if (c.transform == t) comps += c.GetType().Name + ",";
		Dump(ind + t.name + (t.gameObject.activeSelf ? "" : " [off]") + " " + comps);
		for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), ind + "  ");
	}

	[Fact]
	public void Explore()
	{
		Play.StartToMenu();
		MainMenu menu = Play.One<MainMenu>();
		Play.Tap(menu.CupButton);
		EngineHost.StepSeconds(3);
		CupsManager cups = Play.One<CupsManager>();
		var f = typeof(CupsManager).GetField("currentWeek", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		var t = (TextMesh)typeof(CupsManager).GetField("provisionalTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cups);
		Dump("canplay " + CupsManager.CanPlayTournament + " active " + cups.gameObject.activeInHierarchy + " game " + GT.Game + " week " + f.GetValue(cups) + " timer " + t.text);
		OptionsController oc = Play.One<OptionsController>();
		foreach (var a in oc.animCupMode) Dump("cupmode " + a.name + " " + a.transform.localPosition);
		foreach (var fr in cups.Frames)
		{
			var list = (ScrollBox)typeof(CupFrame).GetField("myRankingList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fr);
			var lst = (Transform)typeof(ScrollBox).GetField("list", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(list);
			Dump("list " + lst.gameObject.activeInHierarchy + " n=" + lst.GetComponentsInChildren<RankingItem>(true).Length + " c=" + (lst.GetChild(0).GetComponent<RankingItem>() != null) + " " + lst.childCount + " " + lst.parent.name + " " + (lst.childCount > 0 ? lst.GetChild(0).name + lst.GetChild(0).gameObject.activeSelf : ""));
			Dump(fr.name + " active " + fr.gameObject.activeInHierarchy + " rows " + list.GetComponentsInChildren<RankingItem>().Length + " pos " + fr.transform.localPosition);
		}
		Tree(cups.Frames[0].transform, "");
		{
			var sb = (ScrollBox)typeof(CupFrame).GetField("myRankingList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cups.Frames[0]);
			var lst = (Transform)typeof(ScrollBox).GetField("list", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sb);
			Dump("sb children " + sb.transform.childCount + " same " + (lst.parent == sb.transform) + " lstparent active " + lst.parent.gameObject.activeInHierarchy + " parentparent " + (lst.parent.parent == null ? "null" : lst.parent.parent.name));
		}
		Dump("hidepopup " + Play.One<HidePopUp>().gameObject.activeSelf + " " + Play.One<HidePopUp>().message.text);
		foreach (var e in EngineHost.Errors) Dump("ERR " + e);
		// Tap track T0
		var tb = (BasicButton)typeof(CupFrame).GetField("TrackButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cups.Frames[0]);
		Play.Tap(tb);
		var st = typeof(OptionsController).GetField("ThisState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Dump("state " + st.GetValue(oc) + " id " + CupsManager.InfoTrack.id + " circuit " + CupsManager.InfoTrack.circuit);
		for (int i = 0; i < 3; i++) { Play.Tap(oc.ToRun); Dump("state " + st.GetValue(oc) + " health " + HealthMoto.health); }
		EngineHost.StepSeconds(3);
		Dump("level " + Application.loadedLevelName + " levelName " + LoadCircuit.levelName);
		foreach (var e in EngineHost.Errors) Dump("ERR " + e);
	}
}
