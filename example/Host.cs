// The host's part only: what Unity and the scene files would do for the game scripts. It builds
// the LoadingScreen scene, registers the "Comic" level, runs frames and plays as a player would.
using UnityEngine;

public static class Host
{
	/// <summary>
	/// One frame's worth of game time, so Run(1) is about ten frames.
	/// </summary>
	public const float Step = 0.1f;

	// Runs frames for that many seconds of game time.
	public static void Run(float seconds)
	{
		// Float sums can make the frame count one off from seconds / Step. Each frame moves
		// Time.time on by Step.
		for (float t = 0; t < seconds; t += Step) Engine.Frame(Step);
	}

	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root.
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static void Clip(GameObject go, string clip, float length)
	{
		// Adds a fresh Animation on each call, and GetComponent returns the first one, so call
		// this at most once per object. The clip starts at time 0 and speed 1.
		go.AddComponent<Animation>().clips[clip] = new AnimationState { length = length };
	}

	public static LoadingScreen BuildLoadingScreen()
	{
		// Registered before anything runs, because LoadLevelAdditive looks the name up in
		// Engine.levels and throws on a missing key.
		Engine.levels["Comic"] = BuildComic;
		LoadingScreen screen = Add<LoadingScreen>("LoadingScreen", null);
		// The tests expect each replacement to carry this name followed by " Portable".
		screen.atlasLoadingScreen = new UIAtlas { name = "ReperLoad" };
		screen.atlasLoadingFont = new UIFont { name = "CBC Font Load" };
		screen.atlasGUI = new UIAtlas { name = "ReperGUI" };
		screen.atlasFontGUI = new UIFont { name = "CBC Font GUI" };
		screen.atlasPageArray = new UIAtlas[8];
		for (int i = 0; i < screen.atlasPageArray.Length; i++) screen.atlasPageArray[i] = new UIAtlas { name = "Page" + i + " Atlas" };
		screen.atlasFontArray = new UIFont[] { new UIFont { name = "CBC Font Cover" }, new UIFont { name = "Page Font 1" }, new UIFont { name = "Page Font 2" }, new UIFont { name = "CBC Font Credits" } };
		screen.objectBackground = Make("Logo Background", screen.gameObject);
		screen.objectForeground = Make("Logo Foreground", screen.gameObject);
		Clip(screen.objectBackground, "LoadingScreen_LogoIn", 1);
		Clip(screen.objectForeground, "LoadingScreen_LogoIn", 1);
		return screen;
	}

	static GameObject MakeScene(string name, GameObject page)
	{
		return Add<Scene>(name, page).gameObject;
	}

	// The "Comic" level, as its scene file would set it up.
	public static void BuildComic()
	{
		GameObject rig = Make("CameraRig", null);
		// The rig is the main camera's parent, which is how the credits clip is reached from
		// Camera.main.
		Clip(rig, "Camera_Credits", 3);
		GameObject camera = Make("Main Camera", rig);
		camera.AddComponent<Camera>();
		camera.AddComponent<TouchZoom>().target = Make("CameraTarget", null).transform;

		Panel panel = Add<Panel>("Panel", null);
		// Matches the one page that is left active below.
		panel.currentPage = "Page0";
		GameObject[] pages = new GameObject[8];
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i] = Make("Page" + i, panel.gameObject);
			// Only Page0 starts active. GameObject.Find misses the other pages and their scenes
			// until a page turns, which is why Child walks the transforms instead.
			pages[i].SetActive(i == 0);
		}
		Add<Hotspot>("Hotspot_0_DemoLink", pages[0]);
		MakeScene("Scene11", pages[1]);
		GameObject scene41 = MakeScene("Scene41", pages[4]);
		// The clip names match what the cutscene code plays; each clip is two seconds long.
		Clip(scene41, "Cutscene41a", 2);
		GameObject scene42 = MakeScene("Scene42", pages[4]);
		GameObject scene63 = MakeScene("Scene63", pages[6]);
		GameObject scene64 = MakeScene("Scene64", pages[6]);
		Clip(scene64, "CutsceneDannyTT64a", 2);
		scene64.GetComponent<Scene>().spotTimeTravel = Make("Spot_TimeTravel", scene64);
		Add<Hotspot>("Hotspot_64_Eyes", scene64).Use = true;
		Add<Hotspot>("Hotspot_64_Corpse", scene64);
		Make("Dannys_Eyes", scene64).SetActive(false);

		Controller c = Add<Controller>("Controller", null);
		c.panel = panel;
		c.ring = Add<RingMenu>("RingMenu", null);
		c.guiControl = Add<GUIControl>("GUI", null);
		c.guiControl.menuButton = Make("MenuButton", c.guiControl.gameObject);
		c.guiControl.inventoryButton = Make("InventoryButton", c.guiControl.gameObject);
		c.timeTravelEffect = Make("TimeTravelEffect", null);
		c.timeTravelEffect.SetActive(false);
		c.texts = Add<Texts>("Texts", null);
		c.texts.c = c;
		c.texts.sound = Add<Sound>("Sound", null);
		// Component.audio looks this AudioSource up, so without it Sound.PlayMusic and the audio
		// reads in Show would hit null.
		c.texts.sound.gameObject.AddComponent<AudioSource>();
		c.texts.sound.music = new AudioClip { name = "Music Credits" };
		AmbientSource ambient = c.ambient = Add<AmbientSource>("AmbientSource", null);
		ambient.gameObject.AddComponent<AudioSource>();
		// The lists with no scenes here get empty arrays rather than null. Scene11 sits in no
		// list.
		GameObject[] none = new GameObject[0];
		ambient.ambientCountrysideScenes = ambient.ambientCrashScenes = ambient.ambientCarScenes = none;
		ambient.ambientDeadTeensScenes = ambient.ambientBasementScenes = ambient.ambientGymScenes = none;
		ambient.ambientInsideClip = new AudioClip { name = "Ambient Inside" };
		ambient.ambientInsideScenes = new GameObject[] { scene41, scene42 };
		ambient.ambientChurchClip = new AudioClip { name = "Ambient Church" };
		ambient.ambientChurchScenes = new GameObject[] { scene63, scene64 };
		Debug.Log("Level Comic loaded");
	}

	// Starts the game at the loading screen and runs it until the comic is loaded.
	public static Controller Start()
	{
		Engine.Reset();
		LoadingScreen screen = BuildLoadingScreen();
		Run(8);
		Debug.Log("Loading atlas " + screen.atlasLoadingScreen.replacement + ", font " + screen.atlasLoadingFont.replacement + "; GUI atlas " + screen.atlasGUI.replacement + ", font " + screen.atlasFontGUI.replacement);
		Debug.Log("Loading screen active: " + screen.gameObject.activeInHierarchy);
		// GameObject.Find gives null if the Comic level was not built within those eight seconds.
		return GameObject.Find("Controller").GetComponent<Controller>();
	}

	// One frame of mouse input.
	public static void Mouse(bool rightButton, float x, float y, float wheel)
	{
		// Button 1 is the right button. The input holds for this one frame and is then cleared, so
		// later frames see no motion.
		Input.mouseButtons[1] = rightButton;
		Input.axes["Mouse X"] = x;
		Input.axes["Mouse Y"] = y;
		Input.axes["Mouse ScrollWheel"] = wheel;
		Engine.Frame(Step);
		Input.axes.Clear();
		Input.mouseButtons[1] = false;
	}

	// A saved state: who is dead, the progress and the inventory, at the funeral in Scene64.
	public static void Load(Controller c, DeadStates dead, int progress, params string[] items)
	{
		// Stored as the enum's int value: NONE 0, SARAH 1, DANNY 2.
		c.SetValue("IsDead", (int)dead);
		c.SetValue("progress", progress);
		c.inventory.Clear();
		c.inventory.AddRange(items);
		// The scenes are activated first so that the GameObject.Find in the Transit call below can
		// see Scene64. The TransitPage started just before runs its first step at once and turns
		// Page6 on.
		Child(c, "Page6", "Scene63").SetActive(true);
		Child(c, "Page6", "Scene64").SetActive(true);
		c.StartCoroutine(c.TransitPage(c.panel.currentPage, "Page6"));
		c.StartCoroutine(c.Transit(GameObject.Find("Scene64"), false));
		// One second lets both coroutines finish.
		Run(1);
	}

	// A scene of the panel's page, or a child of a scene, active or not.
	public static GameObject Child(Controller c, string page, string scene, string child = null)
	{
		// Transform.Find reaches inactive objects too. A missing page, scene or child throws
		// NullReferenceException.
		Transform t = c.panel.transform.Find(page).Find(scene);
		return (child == null ? t : t.Find(child)).gameObject;
	}

	// The player picks an option on the hotspot's ring menu.
	public static void Choose(Controller c, string hotspot, string action)
	{
		Debug.Log("> " + action + " " + hotspot);
		GameObject hit = GameObject.Find(hotspot);
		// Builds the ring as a click on the hotspot would, before the choice is carried out.
		hit.GetComponent<Hotspot>().BuildRingMenu(c.ring);
		c.DoAction(hit, action);
		// Twenty seconds leave time for spoken lines, each at least readingSeconds long, and for
		// cutscenes to finish.
		Run(20);
	}

	// The player walks into a scene of the current page.
	public static void Enter(Controller c, string scene)
	{
		Debug.Log("> enter " + scene);
		// Passing true lets the scene's cutscene, if it has one, run.
		c.StartCoroutine(c.Transit(GameObject.Find(scene), true));
		Run(5);
	}

	static void Show(Controller c)
	{
		string values = "";
		// Keys that were never set show 0.
		foreach (string key in new string[] { "IsDead", "progTV", "SarahAtHome", "playedCutscene41a", "HouseTVOn", "CoffinOpened", "houseSarahPlan", "RepairKitTaken", "GraffitiDemolition", "FirstTimeDannysCorpse", "PlayCutsceneDannyTT64a", "ClipTime" })
			values += key + " " + c.GetValue(key) + ", ";
		Debug.Log("  " + values + "erased calendar entries: " + string.Join(", ", c.erasedCalendarEntries) + "; items: " + string.Join(", ", c.inventory));
		Debug.Log("  page " + c.panel.currentPage + ", scene " + c.currentScene + "; Scene42/63/64 on: " + Child(c, "Page4", "Scene42").activeSelf + "/" + Child(c, "Page6", "Scene63").activeSelf + "/" + Child(c, "Page6", "Scene64").activeSelf + "; Dannys_Eyes on: " + Child(c, "Page6", "Scene64", "Dannys_Eyes").activeSelf + "; time travel effect on: " + c.timeTravelEffect.activeSelf);
		Debug.Log("  ambient " + c.ambient.audio.clip + " playing: " + c.ambient.audio.isPlaying + "; music " + c.texts.sound.audio.clip + " playing: " + c.texts.sound.audio.isPlaying);
		Debug.Log("  ring: look " + c.ring.showLook + ", use " + c.ring.showUse + ", time " + c.ring.showTimeTravel + "; buttons shown: " + c.guiControl.menuInvButtonThere + "; in cutscene: " + c.inCutscene + ", final: " + c.inFinalCutscene);
	}

	static void Main()
	{
		Controller c = Start();

		Transform camera = Camera.main.transform;
		// A right-button drag with a wheel turn, then the same motion without the button, which
		// the tests expect to leave the camera still.
		Mouse(true, 3, -2, 4);
		Debug.Log("Camera at " + camera.position + " after a right-button drag and a wheel turn");
		Mouse(false, 3, -2, 4);
		Debug.Log("Camera at " + camera.position + " after a drag without the button");

		// Set before Load so the funeral starts with the coffin opened; Load does not reset other
		// values.
		c.SetValue("CoffinOpened", 1);
		Load(c, DeadStates.SARAH, 1000, "Rag", "Glue");
		Choose(c, "Hotspot_64_Eyes", "look");
		Show(c);
		Enter(c, "Scene41");

		c.SetValue("RepairKitTaken", 1);
		c.SetValue("GraffitiDemolition", 1);
		Load(c, DeadStates.DANNY, 1000, "Rag", "RepairKit");
		Choose(c, "Hotspot_64_Corpse", "look");
		Choose(c, "Hotspot_64_Eyes", "use");
		Show(c);
		// The camera's parent is CameraRig, which holds the Camera_Credits clip.
		Animation credits = Camera.main.transform.parent.animation;
		Debug.Log("  credits camera playing: " + credits.isPlaying + ", at " + credits["Camera_Credits"].time + " of " + credits["Camera_Credits"].length);
	}
}
