/*
 * Draws a three-panel release-notes window with Unity's immediate-mode GUI: a column of page
 * buttons, a column of release buttons for the chosen page, and a scrollable panel of note text.
 * Each OnGui pass runs the selector, then GetStrings, then the notes panel. A click therefore
 * changes page or release, and the same frame draws with the new values. The fields page, release,
 * headingString, date, releaseStrings and _releaseInfoScroll carry state between these methods and
 * across frames.
 */
#define UNITY_ASSERTIONS
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public partial class ReleaseNotesGUI : ThrowAwayGui
	{
		/// <summary>
		/// Heading text shown as the first label of the notes panel, followed by two tabs and the
		/// date.
		/// </summary>
		public string headingString;

		/// <summary>
		/// Date text appended after the "Date: " caption in the notes panel's header label.
		/// </summary>
		public string date;

		/// <summary>
		/// Empty override; this window applies no settings of its own here.
		/// </summary>
		public override void SetGuiSettings()
		{
		}

		/// <summary>
		/// The order matters. The selector runs first so a button click updates page or release
		/// before GetStrings runs, and DisplayReleaseInfo runs last so it draws whatever heading,
		/// date and strings are current after that call.
		/// </summary>
		public override void OnGui()
		{
			DisplayReleaseSelector();
			GetStrings();
			DisplayReleaseInfo();
		}

		/// <summary>
		/// Draws two fixed 150x760 windows side by side: "Pages" at x=20 and "Releases" at x=180,
		/// leaving a 10-pixel gap after 20+150. GUILayout.Button returns true only in the event
		/// pass of the click, so each assignment below happens once per click. Buttons are stacked
		/// top to bottom in the order they are written here.
		/// </summary>
		public void DisplayReleaseSelector()
		{
			GUILayout.BeginArea(new Rect(20f, 20f, 150f, 760f), "Pages", GUI.skin.window);
			// Page buttons only change which release list is drawn; unlike release and Exit
			// buttons they play no beep.
			if (GUILayout.Button("Page 1"))
			{
				page = 1;
			}
			if (GUILayout.Button("Page 2"))
			{
				page = 2;
			}
			if (GUILayout.Button("Page 3"))
			{
				page = 3;
			}
			if (GUILayout.Button("Page 4"))
			{
				page = 4;
			}
			if (GUILayout.Button("Page 5"))
			{
				page = 5;
			}
			if (GUILayout.Button("Page 6"))
			{
				page = 6;
			}
			// Exit beeps, then calls DeactivateGui. The method still reaches EndArea below, so the
			// Begin/End pairs stay balanced in the frame where the window closes.
			if (GUILayout.Button("Exit"))
			{
				GUISoundManager.GetSingleton().PlayBeep();
				DeactivateGui();
			}
			GUILayout.EndArea();
			// Because page was set in the area above, a page click shows the new page's release
			// list in the same frame.
			GUILayout.BeginArea(new Rect(180f, 20f, 150f, 760f), "Releases", GUI.skin.window);
			// Each page block is a separate if rather than a switch, but page holds one value, so
			// at most one list is drawn. A page outside 1 to 6 draws an empty Releases window.
			// Page 1 covers labels v1.0 to v1.15, 16 buttons.
			if (page == 1)
			{
				if (GUILayout.Button("A- v1.0"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p0;
				}
				if (GUILayout.Button("A- v1.01"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p01;
				}
				if (GUILayout.Button("A- v1.02"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p02;
				}
				if (GUILayout.Button("A- v1.03"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p03;
				}
				if (GUILayout.Button("A- v1.04"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p04;
				}
				if (GUILayout.Button("A- v1.05"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p05;
				}
				if (GUILayout.Button("A- v1.06"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p06;
				}
				if (GUILayout.Button("A- v1.07"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p07;
				}
				if (GUILayout.Button("A- v1.08"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p08;
				}
				if (GUILayout.Button("A- v1.09"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p09;
				}
				if (GUILayout.Button("A- v1.10"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p10;
				}
				if (GUILayout.Button("A- v1.11"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p11;
				}
				if (GUILayout.Button("A- v1.12"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p12;
				}
				if (GUILayout.Button("A- v1.13"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p13;
				}
				if (GUILayout.Button("A- v1.14"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p14;
				}
				if (GUILayout.Button("A- v1.15"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p15;
				}
			}
			// Page 2 covers v1.16 to v1.30, 15 buttons.
			if (page == 2)
			{
				if (GUILayout.Button("A- v1.16"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p16;
				}
				if (GUILayout.Button("A- v1.17"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p17;
				}
				if (GUILayout.Button("A- v1.18"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p18;
				}
				if (GUILayout.Button("A- v1.19"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p19;
				}
				if (GUILayout.Button("A- v1.20"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p20;
				}
				if (GUILayout.Button("A- v1.21"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p21;
				}
				if (GUILayout.Button("A- v1.22"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p22;
				}
				if (GUILayout.Button("A- v1.23"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p23;
				}
				if (GUILayout.Button("A- v1.24"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p24;
				}
				if (GUILayout.Button("A- v1.25"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p25;
				}
				if (GUILayout.Button("A- v1.26"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p26;
				}
				if (GUILayout.Button("A- v1.27"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p27;
				}
				if (GUILayout.Button("A- v1.28"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p28;
				}
				if (GUILayout.Button("A- v1.29"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p29;
				}
				if (GUILayout.Button("A-v1.30"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p30;
				}
			}
			// Page 3 covers v1.31 to v1.45, 15 buttons.
			if (page == 3)
			{
				if (GUILayout.Button("A-v1.31"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p31;
				}
				if (GUILayout.Button("A-v1.32"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p32;
				}
				if (GUILayout.Button("A-v1.33"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p33;
				}
				if (GUILayout.Button("A-v1.34"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p34;
				}
				if (GUILayout.Button("A-v1.35"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p35;
				}
				if (GUILayout.Button("A-v1.36"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p36;
				}
				if (GUILayout.Button("A-v1.37"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p37;
				}
				if (GUILayout.Button("A-v1.38"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p38;
				}
				if (GUILayout.Button("A-v1.39"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p39;
				}
				if (GUILayout.Button("A-v1.40"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p40;
				}
				if (GUILayout.Button("A-v1.41"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p41;
				}
				if (GUILayout.Button("A-v1.42"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p42;
				}
				if (GUILayout.Button("A-v1.43"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p43;
				}
				if (GUILayout.Button("A-v1.44"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p44;
				}
				if (GUILayout.Button("A-v1.45"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p45;
				}
			}
			// Page 4 covers v1.46 to v1.561, 14 buttons. It includes the longer numbers 1.5503 and
			// 1.5506 between 1.55 and 1.56, placed by hand rather than by numeric sort.
			if (page == 4)
			{
				if (GUILayout.Button("A-v1.46"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p46;
				}
				if (GUILayout.Button("A-v1.47"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p47;
				}
				if (GUILayout.Button("A-v1.48"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p48;
				}
				if (GUILayout.Button("A-v1.49"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p49;
				}
				if (GUILayout.Button("A-v1.50"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p50;
				}
				if (GUILayout.Button("A-v1.51"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p51;
				}
				if (GUILayout.Button("A-v1.52"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p52;
				}
				if (GUILayout.Button("A-v1.53"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p53;
				}
				if (GUILayout.Button("A-v1.54"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p54;
				}
				if (GUILayout.Button("A-v1.55"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p55;
				}
				// Label text and enum member are paired by hand in each block, so a renamed or
				// added release needs both changed together.
				if (GUILayout.Button("A-v1.5503"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p5503;
				}
				if (GUILayout.Button("A-v1.5506"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p5506;
				}
				if (GUILayout.Button("A-v1.56"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p56;
				}
				if (GUILayout.Button("A-v1.561"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p561;
				}
			}
			// Page 5 holds 12 buttons, from v1.566 to v1.79.
			if (page == 5)
			{
				if (GUILayout.Button("A-v1.566"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p566;
				}
				if (GUILayout.Button("A-v1.57"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p57;
				}
				if (GUILayout.Button("A-v1.58"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p58;
				}
				if (GUILayout.Button("A-v1.59"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p59;
				}
				if (GUILayout.Button("A-v1.60"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p60;
				}
				if (GUILayout.Button("A-v1.62"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p62;
				}
				if (GUILayout.Button("A-v1.63"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p63;
				}
				if (GUILayout.Button("A-v1.64"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p64;
				}
				if (GUILayout.Button("A-v1.65"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p65;
				}
				if (GUILayout.Button("A-v1.7"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p7;
				}
				if (GUILayout.Button("A-v1.76"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p76;
				}
				if (GUILayout.Button("A-v1.79"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p79;
				}
			}
			// Page 6 is the longest list, with 18 buttons from v1.80 to v2.17.
			if (page == 6)
			{
				if (GUILayout.Button("A-v1.80"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p80;
				}
				if (GUILayout.Button("A-v1.85"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p85;
				}
				if (GUILayout.Button("A-v1.862"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p862;
				}
				if (GUILayout.Button("A-v1.88"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p88;
				}
				if (GUILayout.Button("A-v1.89"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p89;
				}
				if (GUILayout.Button("A-v1.9"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p9;
				}
				if (GUILayout.Button("A-v1.93"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p93;
				}
				if (GUILayout.Button("A-v1.951"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p951;
				}
				if (GUILayout.Button("A-v1.952"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1p952;
				}
				// From here the enum members drop the separator used above, e.g. label "A-v1.9583"
				// maps to PAv19583, so the member cannot be derived from the label text.
				if (GUILayout.Button("A-v1.9583"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv19583;
				}
				if (GUILayout.Button("A-v1.95888"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv195888;
				}
				if (GUILayout.Button("A-v1.962"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1962;
				}
				if (GUILayout.Button("A-v1.968"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv1968;
				}
				if (GUILayout.Button("A-v1.97"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv197;
				}
				// The v2 labels map to PAv2, PAv21, PAv216 and PAv217 in the same hand-written
				// way.
				if (GUILayout.Button("A-v2"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv2;
				}
				if (GUILayout.Button("A-v2.1"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv21;
				}
				if (GUILayout.Button("A-v2.16"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv216;
				}
				if (GUILayout.Button("A-v2.17"))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					release = enumReleases.PAv217;
				}
			}
			// Closes the Releases area opened with BeginArea for that window; every path through
			// the page blocks reaches it.
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws a 900x760 window at x=370, spanning x 370 to 1270 and y 20 to 780. It holds a
		/// scroll view with the header label followed by one label per entry in releaseStrings.
		/// </summary>
		public void DisplayReleaseInfo()
		{
			GUILayout.BeginArea(new Rect(370f, 20f, 900f, 760f), "Release notes", GUI.skin.window);
			// BeginScrollView returns the position after this frame's input. Storing it back in
			// the field keeps the user's scroll offset from frame to frame; without the assignment
			// the view would snap back every frame.
			_releaseInfoScroll = GUILayout.BeginScrollView(_releaseInfoScroll);
			// Concatenation tolerates null heading or date; a null string simply adds nothing to
			// the label.
			GUILayout.Label(headingString + "\t\tDate: " + date);
			// The loop would also skip an empty array on its own. A null releaseStrings would
			// throw on the Length access before reaching the loop.
			if (releaseStrings.Length > 0)
			{
				for (int i = 0; i < releaseStrings.Length; i++)
				{
					// The string "smallfont" converts implicitly to a GUIStyle looked up by name
					// in the current GUI skin. Each note line is drawn with that style, while the
					// header above uses the default label style.
					GUILayout.Label(releaseStrings[i], "smallfont");
				}
			}
			// EndScrollView must come before EndArea, closing the groups in reverse order of their
			// Begin calls.
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}
}
