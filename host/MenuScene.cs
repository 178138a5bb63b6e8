// The 3D menu scene "SailboatRacing_menu_PRO": the camera that travels along RNS paths between the
// panels (dialogs), the GUI camera, every dialog with its buttons and labels, and the common parts.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the menu. Each panel stands 10 units in front of the point where its camera path ends;
	/// panels stand 40 units apart along x so that one camera pose shows one panel.
	/// </summary>
	public static class MenuScene
	{
		public static void Build()
		{
			Common.Build(false);

			GameObject camera = Common.Obj("MenuCamera", null, 0, 0, -15);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject gui = Common.Obj("GUICamera", camera.transform);
			gui.tag = "GUICamera";
			gui.AddComponent<Camera>().depth = 1;
			camera.AddComponent<ManagedSound>().SampleName = "MenuMusic";
			camera.GetComponent<ManagedSound>().Play(); // the music plays from the start; the menu fades it in
			MainMenuCameraScript menu = camera.AddComponent<MainMenuCameraScript>();
			menu.ProMode = true;
			menu.Speed = 5;
			menu.AboutWaitTime = 1;
			menu.StartsToUnlockPro = 10;
			menu.URLHomepage = "http://www.game-studio.example";
			menu.URLLiteVersion = "http://www.game-studio.example/lite";
			menu._iCloudButtons = new GameObject[0];

			menu.PathToMain = Path("PathToMain", 0, -15, 0, 0);
			menu.PathToSelectMode = Path("PathToSelectMode", 0, 0, 40, 0);
			menu.PathToSelectLevel = Path("PathToSelectLevel", 40, 0, 80, 0);
			menu.PathToTraining = Path("PathToTraining", 40, 0, 80, 0);
			menu.PathToSelectBoat = Path("PathToSelectBoat", 40, 0, 120, 0);
			menu.PathToHelp = Path("PathToHelp", 0, 0, -40, 0);
			menu.PathToAbout = Path("PathToAbout", 0, 0, -80, 0);
			menu._PathToNews = Path("PathToNews", 0, 0, -120, 0);

			// Main panel: ten buttons in name order; 2.Ranking, 8.Flight and 9.Gift are hidden by the game.
			GUIDialog3DScript main = menu.MainDialog = Dialog("Main", 0, null);
			string[] names = { "1.Play", "2.Ranking", "3.Help", "4.About", "5.MoreGames", "6.News", "7.PlayersName", "7.iCloud", "8.Flight", "9.Gift" };
			string[] labels = { "Play", "Ranking", "Help", "About", "More games", "News", "Player: {0}", "iCloud", "Flight", "Gift" };
			main.CustomButtons = new Collider[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				main.CustomButtons[i] = Button(main.transform, names[i], labels[i], i % 2 == 0 ? -4 : 4, 3 - i / 2 * 1.5f);
			}
			menu._NewsExclamation = Common.Text(main.transform, "NewsExclamation", "(new!)", 6.5f, 0, -0.2f).gameObject;
			menu._NewsExclamation.SetActive(false);
			Common.Text(main.transform, "ExpInfo", "", 0, -4.5f, -0.2f).gameObject.AddComponent<MenuExpInfo>()._MainLogic = menu;

			// Mode panel; the order of CustomButtons is what the game's first-run gating indexes. Steerman comes last:
			// while it is locked the game takes it out of the array, which then shifts none of the indexed buttons.
			GUIDialog3DScript mode = menu.ModeDialog = Dialog("Mode", 40, "Back");
			Transform pane = Common.Obj("#ScrollPane", mode.transform).transform;
			Collider helpButton = Button(pane, "ButtonHelp", "?", 4, 3);
			menu.ButtonTraining = Button(pane, "ButtonTraining", "Training", -4, 3);
			menu.ButtonCaptain = ModeButton(pane, "ButtonCaptain", -4, 1.5f);
			menu.ButtonSteerman = ModeButton(pane, "ButtonSteerman", 4, 1.5f);
			menu.ButtonAutoSail = Button(pane, "ButtonAutoSail", null, -4, 0);
			Common.Text(menu.ButtonAutoSail.transform, "#Checked", "[x] Hired sailor", 0, 0, -0.2f);
			Common.Text(menu.ButtonAutoSail.transform, "#Unchecked", "[ ] Hired sailor", 0, 0, -0.2f);
			Common.Text(menu.ButtonAutoSail.transform, "Skill", "sails {0}%", 0, -0.6f, -0.2f);
			menu.ButtonYachtman = ModeButton(pane, "ButtonYachtman", 4, 0);
			menu.ButtonBoatSelector = ModeButton(pane, "ButtonBoatSelector", 0, -1.5f);
			menu.ButtonYachtman.transform.FindChild("#Unavailable").gameObject.SetActive(false);
			menu.ButtonBoatSelector.transform.FindChild("#Unavailable").gameObject.SetActive(false);
			mode.CustomButtons = new[] { helpButton, menu.ButtonTraining, menu.ButtonCaptain, menu.ButtonAutoSail,
				menu.ButtonBoatSelector, menu.ButtonYachtman, menu.ButtonSteerman };

			// The hire-a-sailor popup, in front of the mode panel.
			GUIDialog3DScript hire = menu.HireSailorDialog = Dialog("HireSailor", 40, "No thanks");
			hire.transform.position = new Vector3(40, 0, 8);
			Common.Anim(hire.gameObject, GUICtrlAnim.FinishedAction.Disable);
			Common.Text(hire.transform, "Question", "Hire a sailor to trim the sail?", 0, 1, -0.2f);
			Button(hire.transform, "YesButton", "Hire", 4, -4);

			// Level panel: a kinetic scroll of level buttons 1.1 units apart.
			GUIDialog3DScript level = menu.LevelDialog = Dialog("Level", 80, "Back");
			Transform list = Common.Obj("#ScrollPane", level.transform, 0, 2.2f).transform;
			KineticScroll scroll = level.gameObject.AddComponent<KineticScroll>();
			scroll.Target = list;
			scroll.Collider = level.collider;
			scroll.Sensetivity = 10;
			scroll.ReturnSpeed = 5;
			scroll.Friction = 5;
			Transform buttons = Common.Obj("Buttons", list).transform;
			level.CustomButtons = new Collider[5];
			for (int i = 0; i < 5; i++)
			{
				level.CustomButtons[i] = LevelButton(buttons, "Level" + (i + 1), -1.1f * i);
			}
			ScrollSound(level);
			Animation anim = Common.Obj("#Animation", level.transform).AddComponent<Animation>();
			anim.clip = Common.Clip(0.5f);
			anim.AddClip(anim.clip, "show");

			// Boat panel: one page per menu boat, 20 units apart.
			GUIDialog3DScript boats = menu.SelectBoatDialog = Dialog("SelectBoat", 120, "Back");
			Transform pages = Common.Obj("Pages", boats.transform).transform;
			KineticPageScroll pageScroll = PageScroll(boats, pages, 2);
			boats.CustomButtons = new Collider[4];
			boats.CustomButtons[0] = Button(boats.transform, "ButtonPrev", "<", -7, 0);
			boats.CustomButtons[1] = Button(boats.transform, "ButtonNext", ">", 7, 0);
			for (int i = 0; i < pageScroll.PagesCount; i++)
			{
				boats.CustomButtons[2 + i] = BoatPage(pages, i);
			}
			ScrollSound(boats);

			// Help panel: pages in "#ScrollPane".
			GUIDialog3DScript help = menu.HelpDialog = Dialog("Help", -40, "Back");
			Transform helpPages = Common.Obj("#ScrollPane", help.transform).transform;
			string[] helpTexts = { "Drag the wheel to steer.", "Drag the sail to trim it to the wind.", "Round the buoys and finish first." };
			for (int i = 0; i < helpTexts.Length; i++)
			{
				Common.Text(helpPages, "Page" + (i + 1), helpTexts[i], 0, -20 * i, -0.2f);
			}
			PageScroll(help, helpPages, helpTexts.Length);
			help.CustomButtons = new[] { Button(help.transform, "ButtonPrev", "<", -7, 0), Button(help.transform, "ButtonNext", ">", 7, 0) };
			ScrollSound(help);

			// Credits panel: lines scrolled upwards by the game.
			GUIDialog3DScript about = menu.AboutDialog = Dialog("About", -80, "Back");
			Transform credits = Common.Obj("Credits", about.transform).transform;
			string[] lines = { "Sailboat Racing", "Code: the studio", "Art: the studio", "Music: the studio", "Sound: the studio", "Tests: the studio", "Thanks for playing" };
			for (int i = 0; i < lines.Length; i++)
			{
				Common.Text(credits, "Line" + (i + 1), lines[i], 0, 3 - 2 * i, -0.2f);
			}
			KineticScroll creditScroll = about.gameObject.AddComponent<KineticScroll>();
			creditScroll.Target = credits;
			creditScroll.Collider = about.collider;
			creditScroll.MaxScroll = 12;
			ScrollSound(about);

			// News panel with the banner that IDNews fills from the news files.
			menu.NewsDialog = Dialog("News", -120, "Back");
			GameObject board = Common.Obj("Board", menu.NewsDialog.transform, 0, 1, -0.1f);
			IDNews news = menu._News = board.AddComponent<IDNews>();
			news._Collider = Common.Box(board, 8, 4);
			news._Board = Common.Mesh(board);
			news._AndroidNewsVersionAdress = news._iOSNewsVersionAdress = NewsServer.Address("version.txt");
			news._TextureAdressAndroid = news._TextureAdress = NewsServer.Address("banner.png");
			news._AndroidLink = news._IOSLink = NewsServer.Address("link.txt");
			news._TESTNewsVersionAdress = news._TESTTextureAdress = news._TESTIOSLink = "";

			menu.TrainingDialog = Dialog("Training", 200, "Back");
			Scenery.AddToMenu(menu);
		}

		/// <summary>A camera path of two nodes from (x0, z0) to (x1, z1).</summary>
		static RNS Path(string name, float x0, float z0, float x1, float z1)
		{
			GameObject go = Common.Obj(name);
			Common.Obj("Node1", go.transform, x0, 0, z0);
			Common.Obj("Node2", go.transform, x1, 0, z1);
			RNS rns = go.AddComponent<RNS>();
			rns.NodesOffsets = new float[0];
			return rns;
		}

		/// <summary>A panel at (x, 0, 10) with its collider and a "NoButton" when a label is given.</summary>
		static GUIDialog3DScript Dialog(string name, float x, string back)
		{
			GameObject go = Common.Obj(name, null, x, 0, 10);
			Common.Box(go, 18, 11);
			GUIDialog3DScript dialog = go.AddComponent<GUIDialog3DScript>();
			dialog.CustomButtons = new Collider[0];
			dialog.DontDrag = new Collider[0];
			dialog.MinDragRequired = 20;
			go.AddComponent<ManagedSound>().SampleName = "Click";
			if (back != null)
			{
				Button(go.transform, "NoButton", back, -6, -4);
			}
			return dialog;
		}

		/// <summary>A scrolling panel's sound is its scroll's (the scroll and the panel's click both take the panel's own), so its buttons click with their own.</summary>
		static void ScrollSound(GUIDialog3DScript dialog)
		{
			dialog.GetComponent<ManagedSound>().SampleName = "Scroll";
			foreach (Collider button in dialog.GetComponentsInChildren<Collider>())
			{
				if (button != dialog.collider)
				{
					button.gameObject.AddComponent<ManagedSound>().SampleName = "Click";
				}
			}
		}

		static Collider Button(Transform parent, string name, string label, float x, float y)
		{
			GameObject go = Common.Obj(name, parent, x, y, -0.2f);
			if (label != null)
			{
				go.AddComponent<TextMesh>().text = label;
			}
			return Common.Box(go, 3.5f, 1.2f);
		}

		/// <summary>A mode button with its "#Available" and "#Unavailable" labels.</summary>
		static Collider ModeButton(Transform parent, string name, float x, float y)
		{
			Collider button = Button(parent, name, null, x, y);
			foreach (string state in new[] { "#Available", "#Unavailable" })
			{
				Transform t = Common.Obj(state, button.transform).transform;
				Common.Text(t, "TextName", name.Substring(6), 0, 0, -0.2f);
				Common.Text(t, "TextStars", state == "#Available" ? "" : "locked", 0, -0.6f, -0.2f);
			}
			return button;
		}

		static KineticPageScroll PageScroll(GUIDialog3DScript dialog, Transform target, int pages)
		{
			KineticPageScroll scroll = dialog.gameObject.AddComponent<KineticPageScroll>();
			scroll.Target = target;
			scroll.Collider = dialog.collider;
			scroll.PagesCount = pages;
			scroll.PageWidth = 20;
			scroll.Sensetivity = 5;
			scroll.ReturnSpeed = 5;
			return scroll;
		}

		/// <summary>A level button (MainMenuLevelButton three levels below its dialog).</summary>
		static Collider LevelButton(Transform parent, string name, float y)
		{
			Collider button = Button(parent, name, null, 0, y);
			((BoxCollider)button).size = new Vector3(14, 1, 0.2f);
			Transform t = button.transform;
			MainMenuLevelButton b = button.gameObject.AddComponent<MainMenuLevelButton>();
			b.Name = Common.Text(t, "Name", "{0}", -5, 0, -0.1f);
			b.Medal = Common.Anim(Common.Obj("Medal", t, -6.5f, 0, -0.1f), GUICtrlAnim.FinishedAction.Disable);
			Common.Mesh(b.Medal.gameObject);
			b.TutorialNode = Common.Text(t, "Tutorial", "lesson", 0, 0, -0.1f).transform;
			b.NonTutorialNode = Common.Obj("NonTutorial", t).transform;
			b.ActiveNode = Common.Obj("Active", b.NonTutorialNode).transform;
			b.Time = Common.Text(b.ActiveNode, "Time", "{0}", 4, 0, -0.1f);
			Common.Anim(b.Time.gameObject, GUICtrlAnim.FinishedAction.Disable);
			Transform stars = Common.Obj("Stars", b.ActiveNode).transform;
			b.Star0 = Star(stars, "Star0", 0);
			b.Star1 = Star(stars, "Star1", 0.6f);
			b.Star2 = Star(stars, "Star2", 1.2f);
			b.InactiveNode = Common.Anim(Common.Obj("Inactive", b.NonTutorialNode), GUICtrlAnim.FinishedAction.Disable);
			Common.Text(b.InactiveNode.transform, "Locked", "locked", 0, 0, -0.1f);
			b.XPRequired = Common.Obj("XPRequired", b.InactiveNode.transform).transform;
			Common.Text(b.XPRequired, "Text", "{0} XP to go", 3, 0, -0.1f);
			b.PointsRequired = Common.Obj("PointsRequired", b.InactiveNode.transform).transform;
			Common.Text(b.PointsRequired, "Text", "{0} stars to go", 3, 0, -0.1f);
			b.InactiveStars = Common.Anim(Common.Obj("InactiveStars", b.NonTutorialNode), GUICtrlAnim.FinishedAction.Disable);
			return button;
		}

		/// <summary>A star: a "*" whose renderer the level button switches on per medal.</summary>
		static GUICtrlAnim Star(Transform parent, string name, float x)
		{
			TextMesh star = Common.Text(parent, name, "*", x, 0, -0.1f);
			Common.Mesh(star.gameObject);
			return Common.Anim(star.gameObject, GUICtrlAnim.FinishedAction.Disable);
		}

		/// <summary>A boat page placeholder "Boat_NN" with its labels, Select button and stat bars.</summary>
		static Collider BoatPage(Transform pages, int i)
		{
			Transform page = Common.Obj("Boat_" + (i + 1).ToString("00"), pages, 0, -20 * i).transform;
			Common.Text(page, "Text1", "{0}/{1}", 5, 4, -0.2f);
			Common.Text(page, "Text2", "", 0, 4, -0.2f);
			Common.Obj("Boat", page, 0, 1.5f, -0.5f);
			Collider select = Button(page, "Select", "Select", 0, -3.5f);
			Transform checkedT = Common.Obj("#Checked", select.transform).transform;
			Common.Text(checkedT, "checked", "[x]", -2, 0, -0.2f);
			Common.Text(checkedT, "TextName", "your boat", 0, -0.7f, -0.2f);
			Common.Text(Common.Obj("#Locked", select.transform).transform, "TextReq", "{0} XP to unlock", 0, -0.7f, -0.2f);
			Transform bars = Common.Obj("ProgressBars", page, -3, 0).transform;
			Transform texts = Common.Obj("upgradesTexts", bars).transform;
			string[] bar = { "AccelerationProgressBar", "SpeedProgressBar", "SteeringProgressBar" };
			string[] upg = { "AccUpg", "SpeedUpg", "SteerUpg" };
			for (int k = 0; k < 3; k++)
			{
				Common.Text(bars, bar[k], bar[k].Replace("ProgressBar", ""), 0, 1 - k, -0.2f).gameObject.AddComponent<GUIProgressBarRects>();
				Common.Text(texts, upg[k], "", 4, 1 - k, -0.2f);
			}
			return select;
		}
	}
}
