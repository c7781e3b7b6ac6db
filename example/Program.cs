// The start: it does Unity's part and no more. It registers the two scenes, builds their objects from
// the game's classes as the scene files would, loads scene 0 and runs the frames, reading one command a
// line from standard input (README.md lists them). The first argument names the saved preferences file.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EVP;
using net.krej.FPSCounter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

static class Program
{
	/// <summary>
	/// After each command that changes something, the game gets five frames to react. A scene load
	/// it asks for takes effect only at the end of a frame, and the new scene's Start calls come on
	/// the frame after, so both have happened before Screen prints.
	/// </summary>
	const int FramesPerCommand = 5;
	/// <summary>
	/// Seconds per simulated frame, which is what "wait" and "fps" work in. At the default 60 fps,
	/// "wait 2" gives 2 / (1/60) = 120 frames; Math.Round turns a float result such as 119.99 into
	/// 120.
	/// </summary>
	static float frame = 1 / 60f;
	/// <summary>
	/// Set only when the drift scene is built. Before that, "wheel" meets a null here, and the
	/// NullReferenceException is printed by the error handler in Main.
	/// </summary>
	static GameManager gameManager;

	static void Main(string[] args)
	{
		// Makes float.Parse accept "0.5" and makes printed vectors and numbers use a dot on any
		// machine locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must come before any preference is read, because PlayerPrefs loads the file once, on
		// first access, and keeps what it read.
		PlayerPrefs.file = args.Length > 0 ? args[0] : "playerprefs.txt";
		// While this is set, every object made is a prefab: kept across scene loads, never
		// updated, and hidden from Find and Live. The cars are made twice so that only the garage
		// set carries the input components.
		Player.assets = true;
		var garageCars = Enumerable.Range(0, 3).Select(i => Car(i, true)).ToArray();
		var driftCars = Enumerable.Range(0, 3).Select(i => Car(i, false)).ToArray();
		var aiCar = AI("AICar");
		Player.assets = false;
		// The order of registration gives the build indexes (menu 0, drift 1). Each builder runs
		// again on every load of its scene, so each load gets fresh objects wired to the same
		// prefabs.
		Player.AddScene("menu", () => Menu(garageCars));
		Player.AddScene("drift", () => Drift(driftCars, aiCar));
		// This only records the pending index. The first frame applies it at its end, and the next
		// five frames give the new objects their Start and first updates before the first screen.
		SceneManager.LoadScene(0);
		Run(1 + FramesPerCommand);
		Screen();
		// Stops when the game calls Application.Quit or when standard input ends.
		for (string line; !Player.quit && (line = Console.ReadLine()) != null;)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			try
			{
				// Splitting drops runs of spaces, so "key  Escape" and "key Escape" are the same
				// command.
				if (Do(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Screen();
			}
			catch (Exception e)
			{
				// Reflection wraps the game's exceptions in TargetInvocationException, so the
				// inner message is printed. Parse and Enum.Parse errors come through unwrapped.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>Runs one command; false when it shows no screen.</summary>
	static bool Do(string[] word)
	{
		// The rest of the line is joined again so that object names with spaces still match, e.g.
		// "show Main Camera" looks up "Main Camera".
		var arg = string.Join(" ", word.Skip(1));
		switch (word[0])
		{
			case "wait":
				// Returns at once, without the extra five frames: "wait 0.5" at 60 fps runs
				// exactly 30 frames.
				Run((int)Math.Round(float.Parse(arg) / frame));
				return true;
			case "show":
				// Prints one object's details and runs no frames, so the game state stays as it
				// was.
				Show(Find(arg));
				return false;
			case "key":
				// The name must match a KeyCode member exactly, including case. The press is seen
				// during the frames run below.
				Player.Press(Enum.Parse<KeyCode>(arg));
				break;
			case "network":
				// Any word other than "off" switches the network back on.
				Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "fps":
				// "fps 30" makes each later frame 1/30 s long, so a following "wait 1" runs 30
				// frames.
				frame = 1 / float.Parse(arg);
				break;
			case "wheel":
				// The wheel's drag event hands its turn to GameManager.Steer, as the scene's event trigger does.
				gameManager.direction.angle = float.Parse(arg);
				gameManager.Steer(0);
				break;
			case "collide":
			case "leave":
				// Sends the message to every MonoBehaviour on the object, enabled or not. Send
				// only finds a handler that takes no parameters, and behaviours without one are
				// passed over silently.
				foreach (var b in Find(arg).GetComponents<MonoBehaviour>()) Player.Send(b, word[0] == "collide" ? "OnCollisionEnter" : "OnCollisionExit");
				break;
			default:
				// Anything that is not a built-in command is tried as Target.Method. When that
				// fails, no frames run and no screen is printed.
				if (!Call(word)) return false;
				break;
		}
		Run(FramesPerCommand);
		return true;
	}

	/// <summary>Calls Target.Method as a button or event would; false when nothing active answers.</summary>
	static bool Call(string[] word)
	{
		var target = word[0].Split('.');
		// Exactly one dot is needed; "A.B.C" and "A" are both rejected here.
		if (target.Length != 2)
		{
			Console.WriteLine("unknown command: " + word[0] + " (see README.md)");
			return false;
		}
		// An active object named like the target wins, and only its components are searched for
		// the method. If no object of that name is active, the target is taken as a component type
		// name on any live object. A named active object whose components lack the method gives
		// null and does not fall back to the type search.
		var component = Player.Find(target[0]) is GameObject go && go.activeInHierarchy
			? go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethods().Any(m => m.Name == target[1]))
			: Player.Live().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == target[0]);
		// The method found first is the one with the name and at least as many parameters as
		// arguments given. Extra parameters must have defaults, as checked below.
		var method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length >= word.Length - 1);
		if (method == null)
		{
			Console.WriteLine("nothing active answers " + word[0]);
			return false;
		}
		// Each given argument is converted to its parameter's type, and missing ones take the
		// parameter's default. With no default, a FormatException names the parameter, e.g. a
		// one-parameter method called with no argument.
		method.Invoke(component, method.GetParameters().Select((p, i) => i + 1 < word.Length ? Value(word[i + 1], p.ParameterType)
			: p.HasDefaultValue ? p.DefaultValue : throw new FormatException(word[0] + " needs " + p.Name)).ToArray());
		return true;
	}

	/// <summary>
	/// A GameObject parameter is looked up by name like "show" does. Other types go through
	/// Convert.ChangeType, which covers numbers, bools and strings.
	/// </summary>
	static object Value(string text, Type type) => type == typeof(GameObject) ? Find(text)
		: Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

	/// <summary>A scene object by name; a spawned car answers to its prefab's name too.</summary>
	static GameObject Find(string name) => Player.Find(name) ?? Player.Find(name + "(Clone)") ?? throw new FormatException("no object named " + name);

	static void Run(int frames)
	{
		// Ends early if the game quits during a frame, so no frames run after Application.Quit.
		for (int i = 0; i < frames && !Player.quit; i++) Player.Frame(frame);
	}

	/// <summary>The scene's name, every active Text, and the active panels and buttons.</summary>
	static void Screen()
	{
		Console.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
		// The Where step uses Unity's object truth test to drop objects without a Text.
		foreach (var text in Player.Live().Select(g => g.GetComponent<Text>()).Where(t => t)) Console.WriteLine(text.name + ": " + text.text);
		// Objects built by Ui and Pedal carry an Image, so this lists exactly the visible panels,
		// buttons and pictures.
		Console.WriteLine("shown: " + string.Join(", ", Player.Live().Where(g => g.GetComponent<Image>() || g.GetComponent<Button>()).Select(g => g.name)));
	}

	static void Show(GameObject go)
	{
		var t = go.transform;
		// Find also returns inactive objects, so this can report a hidden panel as "active False".
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + t.position + ", rotation " + t.localEulerAngles + ", scale " + t.localScale);
		foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
		{
			// Lists public instance fields only. Private state and properties are not shown.
			var fields = c.GetType().GetFields().Where(f => !f.IsStatic).Select(f => f.Name + " " + Text(f.GetValue(c)));
			Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (off)" : "") + ": " + string.Join(", ", fields));
		}
	}

	/// <summary>
	/// Arrays are printed element by element, recursively. A missing or destroyed Unity object
	/// prints "none" by Unity's truth test.
	/// </summary>
	static string Text(object value) => value is Array a ? "[" + string.Join(", ", a.Cast<object>().Select(Text)) + "]"
		: value is UnityEngine.Object o ? (o ? o.ToString() : "none") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "none";

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// Passing false keeps x, y and z as a position relative to the parent. A null parent makes
		// a root object.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static Text Label(string name, Transform parent) => Add<Text>(name, parent);

	/// <summary>A panel, button or picture.</summary>
	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		// The Image is what Screen looks for. Passing active false hides the panel, and every
		// child under it, until the game shows it.
		var go = Add<Image>(name, parent).gameObject;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns a RectTransform, the type the GameManager pedal and button fields are given.
	/// </summary>
	static RectTransform Pedal(string name, Transform parent)
	{
		var go = new GameObject(name);
		var rect = go.AddComponent<RectTransform>();
		rect.SetParent(parent, false);
		go.AddComponent<Image>();
		return rect;
	}

	/// <summary>
	/// Names run kind0 to kind(count-1), e.g. Parts("Hood", 3, body) gives Hood0, Hood1 and Hood2
	/// under the body.
	/// </summary>
	static GameObject[] Parts(string kind, int count, Transform parent) => Enumerable.Range(0, count).Select(i => Make(kind + i, parent)).ToArray();

	/// <summary>
	/// Assets carrying only a name and no content, e.g. Decal0 to Decal2.
	/// </summary>
	static T[] Assets<T>(string kind, int count) where T : UnityEngine.Object, new() => Enumerable.Range(0, count).Select(i => new T { name = kind + i }).ToArray();

	/// <summary>A car prefab: a few parts of each kind, four wheel pivots and colliders, a steering wheel.</summary>
	static GameObject Car(int index, bool garage)
	{
		var car = Make("Car" + index);
		car.tag = "Car";
		car.AddComponent<VehicleController>();
		car.AddComponent<VehicleViewConfig>();
		car.AddComponent<HitControl>();
		car.AddComponent<VehicleVisuals>().steeringWheel = Make("CockpitWheel", car.transform, -0.4f, 1, 0.3f).transform;
		// Only the showroom copies get the input components. The drift copies are driven through
		// the VehicleManager's shared input.
		if (garage)
		{
			car.AddComponent<VehicleStandardInput>();
			car.AddComponent<VehicleRandomInput>();
		}
		var modify = car.AddComponent<ModifyScript>();
		modify.activeCar = car;
		modify.activeCarBody = Make("Body", car.transform, 0, 0.5f, 0);
		modify.engineSoundSource = car.AddComponent<AudioSource>();
		modify.vehicleAudio = car.AddComponent<VehicleAudio>();
		var body = modify.activeCarBody.transform;
		modify.spoilers = Parts("Spoiler", 3, body);
		modify.hoods = Parts("Hood", 3, body);
		modify.fronts = Parts("Front", 3, body);
		modify.rears = Parts("Rear", 3, body);
		modify.sides = Parts("Side", 3, body);
		modify.exhausts = Parts("Exhaust", 3, body);
		modify.roofs = Parts("Roof", 3, body);
		modify.exhaustSounds = Assets<AudioClip>("ExhaustSound", 3);
		modify.decals = Assets<Texture>("Decal", 3);
		modify.decalMaterial = new Material { name = car.name + "Decal" };
		// The wheel models have no parent; they are still prefabs, because Main builds cars while
		// Player.assets is set.
		modify._wheels = Parts("Wheel", 3, null);
		modify.suspensions = new[] { ModifyScript.DriveType.Comfort, ModifyScript.DriveType.Sport, ModifyScript.DriveType.UltraSport };
		modify.pivots = new GameObject[4];
		modify.wheels = new WheelCollider[4];
		modify.rims = new GameObject[4];
		modify.wheel_objects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The index picks a corner: i = 0 gives (-0.8, 0.3, 1.3), 1 gives (0.8, 0.3, 1.3), 2
			// gives (-0.8, 0.3, -1.3) and 3 gives (0.8, 0.3, -1.3).
			float x = i % 2 == 0 ? -0.8f : 0.8f, z = i < 2 ? 1.3f : -1.3f;
			modify.pivots[i] = Make("Pivot" + i, car.transform, x, 0.3f, z);
			modify.wheels[i] = Add<WheelCollider>("WheelCollider" + i, car.transform);
			modify.rims[i] = Make("Rim" + i, modify.wheels[i].transform);
		}
		modify.setBodyDistance = modify.setWheelSize = modify.setRimSize = modify.changableColor = true;
		// Turns on every public field whose name starts with b_, except b_engine. A non-bool field
		// with that prefix would make SetValue throw.
		foreach (var flag in typeof(ModifyScript).GetFields().Where(f => f.Name.StartsWith("b_") && f.Name != "b_engine")) flag.SetValue(modify, true);
		return car;
	}

	static GameObject AI(string name)
	{
		var car = Make(name, null, -10, 0, 20);
		car.AddComponent<VehicleController>();
		car.AddComponent<HitControl>();
		car.AddComponent<AICar>();
		return car;
	}

	/// <summary>
	/// Runs inside the scene load while Player.building is set, so no Awake or OnEnable runs until
	/// every object here exists and is wired. The fields can therefore be filled in any order.
	/// </summary>
	static void Menu(GameObject[] cars)
	{
		var ads = Add<AdManager>("AdManager");
		ads.loadUnityAds = ads.loadAdmob = ads.loadAdmobVideo = ads.loadStartApp = ads.showBanner = ads.circle = true;
		Add<LeaderboardManager>("Leaderboard");
		Add<StartAppBackPlugin>("StartAppBackPlugin");
		var options = Add<bl_AllOptionsPro>("Options");
		Make("Spotlight", null, 6, 4, 0).AddComponent<TurnAround>();
		Make("Cloud", null, -3, 8, 10).AddComponent<Cycle>();
		Make("MenuMusic").AddComponent<DontDestroy>();
		var canvas = Make("Canvas").transform;
		var select = Add<SelectCar>("Showroom");
		select.dontCreateCar = false;
		select.carList = cars;
		// One score per car, all zero.
		select.scoreList = new float[cars.Length];
		select.adManager = ads;
		select.graphicSettings = options;
		select.cashLabel = Label("Bank", canvas);
		Add<Image>("Coin_Gold", canvas).gameObject.AddComponent<SetSprite>();
		select.MenuPanel = Ui("MenuPanel", canvas);
		// The garage and loading panels start hidden; only the menu panel is visible at first.
		select.GaragePanel = Ui("GaragePanel", canvas, false);
		select.LoadingPanel = Ui("LoadingPanel", canvas, false);
		Add<LoadLevel>("LoadLevel").playText = Label("Loading", canvas);
		select.playButton = Ui("Play", canvas);
		select.lockTexture = Ui("Lock", canvas);
		select.lockText = Label("Price", canvas);
		select.buy = Ui("Buy", canvas);
		var modify = Add<Modify>("Modify");
		modify.selectCar = select;
		modify.MenuPanel = select.MenuPanel;
		modify.cam = Add<Camera>("Camera");
		// The modify panel starts hidden, and so does everything parented under it below.
		var panel = (modify.ModifyPanel = Ui("ModifyPanel", canvas, false)).transform;
		modify.garageLabel = Label("GarageLabel", panel);
		modify.garageLabel.text = "GARAGE";
		modify.colorPanel = Ui("ColorPanel", panel);
		modify.homeButton = Ui("Home", panel);
		modify.navigators = Ui("Navigators", panel);
		modify.lockTexture = Ui("PartLock", panel);
		modify.lockText = Label("PartPrice", panel);
		modify.buy = Ui("PartBuy", panel);
		var points = Make("Points").transform;
		var parts = new[] { "car", "color", "spoiler", "front", "hood", "rear", "wheel", "decal", "side", "exhaust", "roof", "suspension" };
		for (int i = 0; i < parts.Length; i++)
		{
			// Fills the Modify field named part + "Point" by reflection, with points spaced along
			// x by index: "hood" (index 4) sits at (4, 2, -5). A part name Modify has no such
			// field for makes GetField return null and SetValue throw.
			typeof(Modify).GetField(parts[i] + "Point").SetValue(modify, Make(parts[i] + "Point", points, i, 2, -5).transform);
			// The button's object is named in upper case, e.g. "HOOD", which is the name a
			// Target.Method command uses for it.
			var button = Add<Button>(parts[i].ToUpper(), panel);
			button.gameObject.AddComponent<Image>();
			typeof(Modify).GetField(parts[i] + "Button").SetValue(modify, button);
		}
		modify.val = modify.carPoint;
	}

	static void Drift(GameObject[] cars, GameObject aiCar)
	{
		// Also kept in the static field for the "wheel" command.
		var game = gameManager = Add<GameManager>("GameManager");
		game.cars = cars.Select(c => c.GetComponent<VehicleController>()).ToArray();
		game.spawnPoint = Make("SpawnPoint", null, 0, 0, 5).transform;
		var manager = game.vehicleManager = Add<VehicleManager>("VehicleManager");
		manager.vehicles = new VehicleController[1];
		// The same input, telemetry and camera components are handed to both the manager and the
		// game manager.
		manager.standardInput = game.vehicleStandartInput = Add<VehicleStandardInput>("StandardInput");
		manager.telemetry = game.vehicleTelemetry = Add<VehicleTelemetry>("Telemetry");
		manager.cameraController = game.vehicleCamera = Add<VehicleCameraController>("CameraRig");
		var camera = Add<Camera>("Camera", game.vehicleCamera.transform).gameObject;
		camera.AddComponent<ColorCorrectionCurves>();
		camera.AddComponent<Antialiasing>();
		camera.AddComponent<VignetteAndChromaticAberration>();
		camera.AddComponent<ScreenSpaceAmbientOcclusion>();
		camera.AddComponent<ScreenSpaceAmbientObscurance>();
		game.graphicSettings = Add<bl_AllOptionsPro>("Options");
		game.smokeEffect = Make("Smoke");
		game.musicObject = Add<AudioSource>("Music").gameObject;
		Make("Cube", null, 30, 0, 60).tag = "Cube";
		// Built now, with Player.assets off, so this AI car is an ordinary scene object. The
		// spawner below gets the prefab made in Main.
		game.aiCarsHolder = new[] { AI("AICar1") };
		var spawner = Add<SpawnVehicles>("AISpawner");
		spawner.manager = Add<VehicleManager>("AIManager");
		spawner.manager.vehicles = new VehicleController[1];
		spawner.vehicles = new[] { aiCar.GetComponent<VehicleController>() };
		spawner.spawnPoint = Make("AISpawn", null, 10, 0, 20);
		var fps = Add<ShowFPS>("FPS");
		fps.disableSSAO = true;
		fps.fpsCounter = Add<FramerateCounter>("FramerateCounter");
		var canvas = Make("Canvas").transform;
		fps.fpsText = Label("FPSText", canvas);
		game.speedText = Label("SpeedText", canvas);
		game.maxScoreText = Label("MaxScore", canvas);
		game.totalScoreText = Label("TotalScore", canvas);
		game.driftScoreText = Label("DriftScore", canvas);
		game.newScoreText = Label("NewScore", canvas);
		// One hidden object serves as both panel and settingsPanel.
		game.panel = game.settingsPanel = Ui("SettingsPanel", canvas, false);
		game.gasPedal = Pedal("Gas", canvas);
		game.brakePedal = Pedal("Brake", canvas);
		game.rightButton = Pedal("Right", canvas);
		game.leftButton = Pedal("Left", canvas);
		game.handbrakeButton = Pedal("HandBrake", canvas);
		game.right2Button = Pedal("Right2", canvas);
		game.direction = Add<SteeringWheel>("SteeringWheel", canvas);
		// The Image puts the steering wheel in the "shown" list.
		game.direction.gameObject.AddComponent<Image>();
		game.buttons = true;
	}
}
