/*
 * Runs one scene of a Tower of Hanoi game. It builds three pillars and their disks, handles clicks
 * that lift and drop disks, and keeps the level, step and time bars current. In the "Main" scene,
 * Start caches scene and UI references and calls InitHanoi, which builds the pillars and then
 * either rebuilds the saved stacks or stacks fresh disks on A. In any other scene it only starts
 * one background track that survives scene loads. TimeBarUpdate, scheduled every 0.02 s, counts
 * play time and, in hard mode, drains energy. When energy runs low, LockDisk marks one top disk,
 * and UnlockDisk clears the mark once that disk is dropped on the indicated stack. All game state
 * lives in PlayerData.Instance.CurrentLevelData, which these methods share.
 */
using System;
using SuperLibrary.ToolKit.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Pairs the stack whose top disk gets locked with the stack the arrow points to, where
	/// dropping that disk unlocks it.
	/// </summary>
	public struct LockStackPool
	{
		public HanoiStack LockedStack;

		public HanoiStack UnlockStack;

		public LockStackPool(HanoiStack lockStack, HanoiStack unlockStack)
		{
			LockedStack = lockStack;
			UnlockStack = unlockStack;
		}
	}

	private GameObject Plates;

	private GameObject AZone;

	private GameObject BZone;

	private GameObject CZone;

	private GameObject BasePlateBounds;

	private GameObject OraginalDisk;

	private GameObject UnlockArrow;

	private GameObject InfoBarContainer;

	private GameObject ButtonContainer;

	private Text LevelBarText;

	private Text TimeBarText;

	private Text StepBarText;

	private Image Energy;

	private AudioSource Audio_StackPushError;

	private AudioSource Audio_DiskPopup;

	private AudioSource Audio_DiskDropdown;

	[HideInInspector]
	public AudioSource Audio_Forzen;

	private AudioSource Audio_Recover;

	private AudioSource Audio_BGM;

	private float sizeStep = 0.1f;

	private float baseDiskSize = 0.3f;

	private float basePlateThickness = 0.1f;

	/// <summary>
	/// Negative means not measured yet; PillarInit fills it from the first zone it scales, and
	/// BasePlateInit resets it to -1 before each rebuild.
	/// </summary>
	private float basePlateRadius = -1f;

	/// <summary>
	/// Height of one disk taken from the prefab's renderer bounds in InitHanoi; pillar height and
	/// disk stacking offsets are multiples of it, so it must be set before BasePlateInit and
	/// LevelInit run.
	/// </summary>
	private float diskThickness = 0f;

	private Material DiskMaterialC;

	private Material DiskMaterialLock;

	/// <summary>
	/// Static flags shared with other scripts; while PanelIsVisible is true, Update ignores clicks
	/// on the stacks.
	/// </summary>
	public static bool PanelIsVisible = false;

	public static bool RollLocked = false;

	public static bool CameraReseting = false;

	/// <summary>
	/// Stays true for the rest of the process once the first instance has kept its background
	/// track, so instances made by later scene loads discard theirs instead of playing a second
	/// one.
	/// </summary>
	public static bool DontDestorySceneIsExist = false;

	private UIEvent UIEventScript;

	/// <summary>
	/// Disk held between two clicks; null means the next click lifts a disk, non-null means the
	/// next click tries to drop it.
	/// </summary>
	private GameObject currentPopDisk;

	/// <summary>
	/// Tick counters for TimeBarUpdate, one tick per 0.02 s, so 50 ticks make one second and 3000
	/// ticks make one minute.
	/// </summary>
	private int wasteTimeCounter = 0;

	private int elapsedTimeCounter = 0;

	/// <summary>
	/// In December, January and February it swaps the mountain to the winter texture and activates
	/// every grandchild under "Rocks" and "Trees"; in other months it changes nothing.
	/// </summary>
	private void ChangeSceneStyle()
	{
		if (DateTime.Now.Month == 1 || DateTime.Now.Month == 2 || DateTime.Now.Month == 12)
		{
			GameObject mountain = GameObject.Find("Mountain").gameObject;
			mountain.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("Texture/Model/Mountain_Albed_Winter", typeof(Texture)) as Texture;
			GameObject rocks = GameObject.Find("Rocks").gameObject;
			for (int i = 0; i < rocks.transform.childCount; i++)
			{
				GameObject rock = rocks.transform.GetChild(i).gameObject;
				for (int j = 0; j < rock.transform.childCount; j++)
				{
					rock.transform.GetChild(j).gameObject.SetActive(true);
				}
			}
			GameObject trees = GameObject.Find("Trees").gameObject;
			for (int k = 0; k < trees.transform.childCount; k++)
			{
				GameObject tree = trees.transform.GetChild(k).gameObject;
				for (int l = 0; l < tree.transform.childCount; l++)
				{
					tree.transform.GetChild(l).gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// ChangeSceneStyle runs first so the seasonal look is set before anything else is built.
	/// </summary>
	private void Start()
	{
		ChangeSceneStyle();
		Plates = GameObject.Find("Hanoi/Plates");
		if (SceneManager.GetActiveScene().name == "Main")
		{
			AZone = Plates.transform.Find("AZone").gameObject;
			BZone = Plates.transform.Find("BZone").gameObject;
			CZone = Plates.transform.Find("CZone").gameObject;
			BasePlateBounds = Plates.transform.Find("BasePlateBounds").gameObject;
			OraginalDisk = Resources.Load("Prefab/Disk", typeof(GameObject)) as GameObject;
			UnlockArrow = CZone.transform.Find("UnlockArrow").gameObject;
			Audio_StackPushError = Audios.Instance.GetAudio(Audios.Name.StackPushError);
			Audio_DiskDropdown = Audios.Instance.GetAudio(Audios.Name.DiskDropdown);
			Audio_DiskPopup = Audios.Instance.GetAudio(Audios.Name.DiskPopup);
			Audio_Recover = Audios.Instance.GetAudio(Audios.Name.Recover);
			Audio_Forzen = Audios.Instance.GetAudio(Audios.Name.Forzen);
			GameObject canvas = GameObject.Find("Canvas");
			InfoBarContainer = canvas.transform.Find("InfoBarContainer").gameObject;
			ButtonContainer = canvas.transform.Find("ButtonContainer").gameObject;
			LevelBarText = InfoBarContainer.transform.Find("Level/Text").GetComponent<Text>();
			TimeBarText = InfoBarContainer.transform.Find("Time/Text").GetComponent<Text>();
			StepBarText = InfoBarContainer.transform.Find("Step/Text").GetComponent<Text>();
			Energy = ButtonContainer.transform.Find("Energy/Value").GetComponent<Image>();
			DiskMaterialC = Resources.Load("Materials/DiskC", typeof(Material)) as Material;
			DiskMaterialLock = Resources.Load("Materials/DiskLock", typeof(Material)) as Material;
			UIEventScript = canvas.GetComponent<UIEvent>();
		}
		else
		{
			// Random.Range with int arguments excludes its upper bound, so each of the three cases
			// is chosen and no default is needed.
			switch (UnityEngine.Random.Range(0, 3))
			{
			case 0:
				Audio_BGM = Audios.Instance.GetAudio(Audios.Name.BGM_0, inContainer: false, loop: true);
				break;
			case 1:
				Audio_BGM = Audios.Instance.GetAudio(Audios.Name.BGM_1, inContainer: false, loop: true);
				break;
			case 2:
				Audio_BGM = Audios.Instance.GetAudio(Audios.Name.BGM_2, inContainer: false, loop: true);
				break;
			}
		}
		// The Windows player runs in a portrait window 80 px shorter than 1080 or 720: 1000 px
		// high and (int)(1000*0.5625)=562 px wide, or 640 by 360 when the screen is under 1080 px
		// tall.
		float aspectRatio = 9f / 16f;
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			float height = 1080f;
			if (Screen.currentResolution.height < 1080)
			{
				height = 720f;
			}
			height -= 80f;
			Screen.SetResolution((int)(height * aspectRatio), (int)height, fullscreen: false);
		}
		// The first instance keeps its track across scene loads and sets the flag; a later
		// instance nulls its own reference, so the Play below is skipped and the first track keeps
		// playing.
		if (DontDestorySceneIsExist)
		{
			Audio_BGM = null;
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(Audio_BGM);
			DontDestorySceneIsExist = true;
		}
		// The energy flags are cleared before InitHanoi so a freeze or recovery from an earlier
		// round does not carry over. ContinueGame is set only after building, so InitHanoi here
		// uses its earlier value.
		if (SceneManager.GetActiveScene().name == "Main")
		{
			PlayerData.Instance.EnergyForzen = false;
			PlayerData.Instance.EnergyRecovering = false;
			InitHanoi();
			PlayerData.Instance.ContinueGame = true;
		}
		else if (Audio_BGM != null)
		{
			Audio_BGM.volume = PlayerData.Instance.MusicVolume;
			Audio_BGM.Play();
		}
	}

	/// <summary>
	/// The IsInvoking guard keeps repeated calls from scheduling a second timer, which would count
	/// time twice as fast.
	/// </summary>
	public void StartTimeBarUpdate()
	{
		if (!IsInvoking("TimeBarUpdate"))
		{
			InvokeRepeating("TimeBarUpdate", 0f, 0.02f);
		}
	}

	public void StopTimeBarUpdate()
	{
		CancelInvoke("TimeBarUpdate");
	}

	/// <summary>
	/// One call per 0.02 s tick. Seconds go up every 50 ticks. In hard mode energy also falls by 1
	/// per tick, or 50 per second, unless frozen or recovering.
	/// </summary>
	public void TimeBarUpdate()
	{
		if (SceneManager.GetActiveScene().name != "Main")
		{
			return;
		}
		// wasteTimeCounter wraps to 0 after 3000 ticks, that is after each minute.
		if (wasteTimeCounter >= 3000)
		{
			wasteTimeCounter = 0;
		}
		if (elapsedTimeCounter >= 50)
		{
			PlayerData.Instance.CurrentLevelData.ElapsedTime.Seconds++;
			PlayerData.Instance.CurrentLevelData.UnSavedElapsedTime.Seconds++;
			elapsedTimeCounter = 0;
		}
		wasteTimeCounter++;
		elapsedTimeCounter++;
		// Difficulty 1 is hard mode; only there is energy shown and spent.
		if (PlayerData.Instance.Difficulty == 1 && !PlayerData.Instance.EnergyForzen)
		{
			// When the bar reaches empty, energy is refilled to full before the accident panel
			// opens, so the panel opens once rather than on every later tick.
			Energy.fillAmount = PlayerData.Instance.CurrentLevelData.CurrentEnergy / PlayerData.FullEnergy;
			if (Energy.fillAmount <= 0f)
			{
				PlayerData.Instance.CurrentLevelData.CurrentEnergy = PlayerData.FullEnergy;
				UIEventScript.ShowAccidentPanel();
			}
			if (!PlayerData.Instance.EnergyRecovering)
			{
				PlayerData.Instance.CurrentLevelData.CurrentEnergy -= 1f;
			}
			// At 3000 energy or less a disk is locked once, since DiskLocked blocks repeats until
			// UnlockDisk clears it; recovery also blocks it so refilling does not trigger a lock.
			if (PlayerData.Instance.CurrentLevelData.CurrentEnergy <= 3000f && !PlayerData.Instance.CurrentLevelData.DiskLocked && !PlayerData.Instance.EnergyRecovering)
			{
				LockDisk();
				UIEventScript.PlayWarning();
			}
		}
		UpdateTimeBarText();
	}

	/// <summary>
	/// Marks the top disk of LockedStack with the lock material and moves the arrow above
	/// UnlockStack's pillar.
	/// </summary>
	private void LockDisk()
	{
		PlayerData.Instance.CurrentLevelData.DiskLocked = true;
		System.Random random = new System.Random((int)Time.realtimeSinceStartup * 10000);
		LockStackPool[] lockStackPools = new LockStackPool[6]
		{
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackA, PlayerData.Instance.CurrentLevelData.StackB),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackA, PlayerData.Instance.CurrentLevelData.StackC),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackB, PlayerData.Instance.CurrentLevelData.StackA),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackB, PlayerData.Instance.CurrentLevelData.StackC),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackC, PlayerData.Instance.CurrentLevelData.StackA),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackC, PlayerData.Instance.CurrentLevelData.StackB)
		};
		// A fresh lock starts from the pair C to B and keeps drawing one of the six ordered pairs
		// of distinct stacks until the locked stack has a disk. When both stacks were already set,
		// as when LevelInit restores them, the pair is kept.
		if (PlayerData.Instance.CurrentLevelData.LockedStack == null || PlayerData.Instance.CurrentLevelData.UnlockStack == null)
		{
			PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackC;
			PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackB;
			while (PlayerData.Instance.CurrentLevelData.LockedStack.Count <= 0)
			{
				int index = random.Next(0, 6);
				PlayerData.Instance.CurrentLevelData.LockedStack = lockStackPools[index].LockedStack;
				PlayerData.Instance.CurrentLevelData.UnlockStack = lockStackPools[index].UnlockStack;
			}
		}
		// HanoiPeek takes the top disk without removing it, so only a disk that can be lifted next
		// is locked.
		PlayerData.Instance.CurrentLevelData.LockedDisk = PlayerData.Instance.CurrentLevelData.LockedStack.HanoiPeek();
		PlayerData.Instance.CurrentLevelData.LockedDisk.GetComponent<MeshRenderer>().material = DiskMaterialLock;
		UnlockArrow.SetActive(true);
		UnlockArrow.transform.SetParent(PlayerData.Instance.CurrentLevelData.UnlockStack.stackZone);
		// The arrow is parented to the unlock zone and sits 0.5 units above its pillar top.
		UnlockArrow.transform.localPosition = new Vector3(0f, PlayerData.Instance.CurrentLevelData.UnlockStack.pillarTop.localPosition.y + 0.5f, 0f);
	}

	/// <summary>
	/// Restores the normal material, clears every lock field, hides the arrow, stops the warning
	/// and starts refilling energy. Passing false clears the lock without counting an unlock or
	/// awarding anything, as InitHardMode does for normal mode.
	/// </summary>
	public void UnlockDisk(bool counterUnlockTimes = true)
	{
		if (SceneManager.GetActiveScene().name != "Main")
		{
			return;
		}
		if (PlayerData.Instance.CurrentLevelData.LockedDisk != null)
		{
			PlayerData.Instance.CurrentLevelData.LockedDisk.GetComponent<MeshRenderer>().material = DiskMaterialC;
		}
		PlayerData.Instance.CurrentLevelData.DiskLocked = false;
		PlayerData.Instance.CurrentLevelData.LockedStack = null;
		PlayerData.Instance.CurrentLevelData.UnlockStack = null;
		PlayerData.Instance.CurrentLevelData.LockedDisk = null;
		UnlockArrow.SetActive(false);
		UIEventScript.StopWarning();
		RecoverEnergy();
		// A counted unlock raises both unlock tallies and, with even odds, awards one frozen ball
		// or one recover ball.
		if (counterUnlockTimes)
		{
			PlayerData.Instance.CurrentLevelData.UnlockTimes++;
			PlayerData.Instance.CurrentLevelData.UnSavedUnlockTimes++;
			UpdateUnlockTimesBarText();
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				PlayerData.Instance.ForzenBall++;
				UIEventScript.ForzenButtonIsActive();
			}
			else
			{
				PlayerData.Instance.RecoverBall++;
				UIEventScript.RecoverButtonIsActive();
			}
		}
	}

	/// <summary>
	/// Does nothing when energy is already full. Otherwise it lifts a freeze first and sets
	/// EnergyRecovering, which stops the drain and new locks in TimeBarUpdate until
	/// RecoveringEnergy fills the bar.
	/// </summary>
	public void RecoverEnergy()
	{
		if (!(PlayerData.Instance.CurrentLevelData.CurrentEnergy >= PlayerData.FullEnergy))
		{
			if (PlayerData.Instance.EnergyForzen)
			{
				UIEventScript.UnForzen();
			}
			PlayerData.Instance.EnergyRecovering = true;
			Audio_Recover.volume = PlayerData.Instance.SoundVolume;
			Audio_Recover.Play();
			// The IsInvoking guard prevents a second refill loop from adding energy twice as fast.
			if (!IsInvoking("RecoveringEnergy"))
			{
				InvokeRepeating("RecoveringEnergy", 0f, 0.001f);
			}
		}
	}

	/// <summary>
	/// Adds 3 energy per call and, once full, clamps to FullEnergy, clears the recovering flag and
	/// cancels its own repeat.
	/// </summary>
	private void RecoveringEnergy()
	{
		PlayerData.Instance.CurrentLevelData.CurrentEnergy += 3f;
		if (PlayerData.Instance.CurrentLevelData.CurrentEnergy >= PlayerData.FullEnergy)
		{
			PlayerData.Instance.CurrentLevelData.CurrentEnergy = PlayerData.FullEnergy;
			PlayerData.Instance.EnergyRecovering = false;
			CancelInvoke("RecoveringEnergy");
		}
	}

	/// <summary>
	/// Logs the touch count to the on-screen debug output every frame in the Main scene.
	/// </summary>
	private void Update()
	{
		if (SceneManager.GetActiveScene().name == "Main")
		{
			SuperDebug.Log4GUI(SuperDebug.Info("TouchCount", Input.touchCount));
			// Acts on mouse-button release, but not while a panel is open or the return to the
			// main menu is under way. The ZoneCollider type of the object hit decides which stack
			// the click goes to.
			if (!UIEventScript.BackMainMenuing && Input.GetMouseButtonUp(0) && !PanelIsVisible)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo))
				{
					ZoneCollider zoneCollider = hitInfo.collider.GetComponent<ZoneCollider>();
					switch (zoneCollider.type)
					{
					case HanoiType.A:
						stackTheDisk(PlayerData.Instance.CurrentLevelData.StackA, DiskMaterialC);
						break;
					case HanoiType.B:
						stackTheDisk(PlayerData.Instance.CurrentLevelData.StackB, DiskMaterialC);
						break;
					case HanoiType.C:
						stackTheDisk(PlayerData.Instance.CurrentLevelData.StackC, DiskMaterialC);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the level. It creates three empty stacks over the zones' DiskCollect objects,
	/// measures the disk prefab and sizes the pillars. It then fills the stacks, resets the
	/// counters for a new game, refreshes every bar and applies the difficulty.
	/// </summary>
	public void InitHanoi()
	{
		if (SceneManager.GetActiveScene().name != "Main")
		{
			return;
		}
		// A continued game always plays TheLastLevel, whatever CurrentLevel held before.
		if (PlayerData.Instance.ContinueGame)
		{
			PlayerData.Instance.CurrentLevel = PlayerData.Instance.TheLastLevel;
		}
		PlayerData.Instance.CurrentLevelData.StackA = new HanoiStack(AZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackA, "StackA");
		PlayerData.Instance.CurrentLevelData.StackB = new HanoiStack(BZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackB, "StackB");
		PlayerData.Instance.CurrentLevelData.StackC = new HanoiStack(CZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackC, "StackC");
		PanelIsVisible = false;
		// Must come before BasePlateInit and LevelInit, which size pillars and stack disks in
		// multiples of this thickness.
		diskThickness = OraginalDisk.GetComponent<MeshRenderer>().bounds.size.y;
		BasePlateInit();
		LevelInit();
		// Counters, time and energy reset only for a new game; a continued game keeps the values
		// it already has.
		if (!PlayerData.Instance.ContinueGame)
		{
			PlayerData.Instance.CurrentLevelData.CompletedDisk = 0;
			PlayerData.Instance.CurrentLevelData.ElapsedStep = 0;
			PlayerData.Instance.CurrentLevelData.ElapsedTime.Reset();
			PlayerData.Instance.CurrentLevelData.CurrentEnergy = PlayerData.FullEnergy;
			PlayerData.Instance.CurrentLevelData.DiskLocked = false;
			Energy.fillAmount = 1f;
		}
		UIEventScript.SetRollLocked(locked: false);
		UIEventScript.PrepareCountDownNumber = 3;
		UpdateTimeBarText();
		UpdateLevelBarText();
		UpdateStepBarText();
		UpdateUnlockTimesBarText();
		InitHardMode();
	}

	/// <summary>
	/// Energy, frozen and recover buttons show only when Difficulty is 1. In any other mode a
	/// leftover lock is cleared silently so normal play never has a locked disk.
	/// </summary>
	public void InitHardMode()
	{
		Transform energy = ButtonContainer.transform.Find("Energy");
		Transform forzen = ButtonContainer.transform.Find("Forzen");
		Transform recover = ButtonContainer.transform.Find("Recover");
		bool hardMode = PlayerData.Instance.Difficulty == 1;
		energy.gameObject.SetActive(hardMode);
		forzen.gameObject.SetActive(hardMode);
		recover.gameObject.SetActive(hardMode);
		if (hardMode)
		{
			energy.Find("Value").GetComponent<Image>().fillAmount = PlayerData.Instance.CurrentLevelData.CurrentEnergy / PlayerData.FullEnergy;
		}
		else
		{
			UnlockDisk(counterUnlockTimes: false);
		}
	}

	/// <summary>
	/// Sizes a bar to its text: 16 px per character plus 5 px, and the bar 100 px wider. For
	/// "12/15", 5 characters give a text width of 85 and a bar width of 185.
	/// </summary>
	private void AdjustTextWidth(Transform textBar)
	{
		Transform bar = textBar.Find("Bar");
		Transform textTransform = textBar.Find("Text");
		RectTransform textRect = textTransform.GetComponent<RectTransform>();
		Text text = textTransform.GetComponent<Text>();
		// The width comes from character count, not measured glyph width, and the current height
		// is kept.
		textRect.sizeDelta = new Vector2(text.text.Length * 16f + 5f, textRect.rect.height);
		RectTransform barRect = bar.GetComponent<RectTransform>();
		barRect.sizeDelta = new Vector2(text.text.Length * 16f + 5f + 100f, barRect.rect.height);
	}

	private void UpdateUnlockTimesBarText()
	{
		GameObject canvas = GameObject.Find("Canvas");
		Text unlockTimesText = canvas.transform.Find("ButtonContainer/Roll/HardMode/Text").GetComponent<Text>();
		unlockTimesText.text = PlayerData.Instance.CurrentLevelData.UnlockTimes.ToString();
		AdjustTextWidth(unlockTimesText.transform.parent);
	}

	/// <summary>
	/// Shows the step count against the best step, as "7/15".
	/// </summary>
	private void UpdateStepBarText()
	{
		StepBarText.text = PlayerData.Instance.CurrentLevelData.ElapsedStep + "/" + PlayerData.Instance.BestStep;
		AdjustTextWidth(StepBarText.transform.parent);
	}

	/// <summary>
	/// Shows completed disks, current level and highest unlocked level, as "2/5/8".
	/// </summary>
	private void UpdateLevelBarText()
	{
		LevelBarText.text = PlayerData.Instance.CurrentLevelData.CompletedDisk + "/" + PlayerData.Instance.CurrentLevel + "/" + PlayerData.Instance.UnlockedLevel;
		AdjustTextWidth(LevelBarText.transform.parent);
	}

	/// <summary>
	/// TimeSpan formats whole seconds as hh:mm:ss, so 75 seconds shows as "00:01:15".
	/// </summary>
	private void UpdateTimeBarText()
	{
		TimeBarText.text = TimeSpan.FromSeconds(PlayerData.Instance.CurrentLevelData.ElapsedTime.Seconds).ToString();
		AdjustTextWidth(TimeBarText.transform.parent);
	}

	/// <summary>
	/// Drops the held disk back on the stack stored in its Disk component, as if that stack had
	/// been clicked.
	/// </summary>
	public void PopbackTheDisk()
	{
		if (currentPopDisk != null)
		{
			stackTheDisk(currentPopDisk.GetComponent<Disk>().parentStack, DiskMaterialC);
		}
	}

	/// <summary>
	/// Handles one click on a stack. With no disk held it lifts the top disk; with a disk held it
	/// tries to drop it here, and on a refused drop the disk stays held.
	/// </summary>
	private void stackTheDisk(HanoiStack stack, Material material)
	{
		if (currentPopDisk != null)
		{
			// Putting the disk where SameColliderHanoiType holds does not count as a step, so
			// putting a disk back costs nothing.
			if (!stack.SameColliderHanoiType(currentPopDisk))
			{
				PlayerData.Instance.CurrentLevelData.ElapsedStep++;
				PlayerData.Instance.CurrentLevelData.UnSavedElapsedStep++;
				UpdateStepBarText();
			}
			Material pushMaterial = material;
			Material diskMaterial = currentPopDisk.GetComponent<MeshRenderer>().material;
			// The lock colour stays on the disk unless it is dropped on the unlock stack. Names
			// are compared with Contains because renderer.material returns a material instance
			// whose name carries an added suffix.
			if (PlayerData.Instance.CurrentLevelData.UnlockStack != null)
			{
				if (diskMaterial.name.Contains(DiskMaterialLock.name) && stack.name != PlayerData.Instance.CurrentLevelData.UnlockStack.name)
				{
					pushMaterial = DiskMaterialLock;
				}
				else
				{
					pushMaterial = material;
				}
			}
			// HanoiPush returns false when the stack refuses the disk; only then is the disk kept
			// in hand.
			if (stack.HanoiPush(currentPopDisk, pushMaterial))
			{
				Audio_DiskDropdown.volume = PlayerData.Instance.SoundVolume * 0.5f;
				Audio_DiskDropdown.Play();
				// Dropping the locked disk on the unlock stack ends the lock. Dropping it anywhere
				// else moves LockedStack with it, so a saved game still records where the locked
				// disk is.
				if (PlayerData.Instance.CurrentLevelData.UnlockStack != null && stack.name == PlayerData.Instance.CurrentLevelData.UnlockStack.name && diskMaterial.name.Contains(DiskMaterialLock.name))
				{
					UnlockDisk();
				}
				else if (diskMaterial.name.Contains(DiskMaterialLock.name))
				{
					PlayerData.Instance.CurrentLevelData.LockedStack = stack;
				}
				// Each disk that SameDiskHanoiType matches to the stack counts as completed. The
				// level has CurrentLevel disks, so at level 4 the fourth such disk finishes it.
				if (stack.SameDiskHanoiType(currentPopDisk))
				{
					PlayerData.Instance.CurrentLevelData.CompletedDisk++;
					if (PlayerData.Instance.CurrentLevelData.CompletedDisk == PlayerData.Instance.CurrentLevel)
					{
						// UnlockedLevel rises only when the level just finished is the highest one
						// reached, so replaying an older level does not unlock another.
						if (PlayerData.Instance.CurrentLevel >= PlayerData.Instance.UnlockedLevel)
						{
							PlayerData.Instance.UnlockedLevel++;
						}
						UIEventScript.ShowCompletedDialogPanel();
					}
				}
				currentPopDisk = null;
			}
			else
			{
				// A refused drop only plays the error sound; currentPopDisk stays set.
				Audio_StackPushError.volume = PlayerData.Instance.SoundVolume;
				Audio_StackPushError.Play();
			}
		}
		else
		{
			// The lift sound plays only when the stack has a disk to lift.
			if (stack.Count > 0)
			{
				Audio_DiskPopup.volume = PlayerData.Instance.SoundVolume * 0.5f;
				Audio_DiskPopup.Play();
			}
			// The result of HanoiPop becomes the held disk even when the stack had none to give.
			currentPopDisk = stack.HanoiPop();
			// Lifting a disk that counted as completed takes it back off the count, so
			// CompletedDisk always matches the disks in place.
			if (stack.SameDiskHanoiType(currentPopDisk))
			{
				PlayerData.Instance.CurrentLevelData.CompletedDisk--;
			}
		}
		UpdateLevelBarText();
	}

	/// <summary>
	/// Scales the three pillars, then sets them on an equilateral triangle around the centre, then
	/// scales the scenery with the level.
	/// </summary>
	private void BasePlateInit()
	{
		// Reset so PillarInit measures the radius again at this level's plate size.
		basePlateRadius = -1f;
		PillarInit(ref AZone);
		PillarInit(ref BZone);
		PillarInit(ref CZone);
		// With radius r, C sits r/cos30 ahead and A and B sit at x=±r, r*tan30 behind. For r=1
		// that is z=1.155 for C and z=-0.577 for A and B, so all three are 1.155 from the centre.
		float zoneDistance = basePlateRadius / Mathf.Cos(30f * Mathf.Deg2Rad);
		float zoneBackOffset = zoneDistance * Mathf.Sin(30f * Mathf.Deg2Rad);
		CZone.transform.localPosition = new Vector3(0f, 0f, zoneDistance);
		AZone.transform.localPosition = new Vector3(-basePlateRadius, 0f, -zoneBackOffset);
		BZone.transform.localPosition = new Vector3(basePlateRadius, 0f, -zoneBackOffset);
		Transform mountain = Plates.transform.Find("Mountain");
		Transform rocks = Plates.transform.Find("Rocks");
		Transform trees = Plates.transform.Find("Trees");
		float sceneryScale;
		if (PlayerData.Instance.ContinueGame)
		{
			sceneryScale = PlayerData.Instance.TheLastLevel / 16f;
		}
		else
		{
			sceneryScale = PlayerData.Instance.CurrentLevel / 16f;
		}
		// Scenery grows from level 16 on and never shrinks: level 8 gives 0.5, raised to 1, and
		// level 20 gives 1.25.
		if (sceneryScale < 1f)
		{
			sceneryScale = 1f;
		}
		Vector3 localScale = Vector3.one * sceneryScale;
		mountain.localScale = localScale;
		rocks.localScale = localScale;
		trees.localScale = localScale;
	}

	/// <summary>
	/// Sizes one zone's base plate and pillar for CurrentLevel disks; ref is used only so the same
	/// zone objects are passed in.
	/// </summary>
	private void PillarInit(ref GameObject zone)
	{
		// Plate scale is 0.1 per level plus 0.3, equal to the largest disk's scale, so level 5
		// gives 0.8.
		Vector3 basePlateScale = Vector3.one * PlayerData.Instance.CurrentLevel * 0.1f;
		basePlateScale = new Vector3(basePlateScale.x + baseDiskSize, basePlateScale.y + baseDiskSize, 1f);
		Transform basePlate = zone.transform.Find("BasePlate");
		basePlate.localScale = basePlateScale;
		BasePlateBounds.transform.localScale = basePlateScale;
		// Only the first call measures the radius, as half the bounds height of BasePlateBounds
		// scaled like the plate; the three zones share the same scale.
		if (basePlateRadius < 0f)
		{
			basePlateRadius = BasePlateBounds.GetComponent<MeshRenderer>().bounds.size.y / 2f;
		}
		Transform pillarHead = zone.transform.Find("Pillar/Head");
		// Head and body are reset to unit scale first so that rebuilding the level does not stack
		// one growth on another.
		pillarHead.localScale = Vector3.one;
		Transform pillarBody = zone.transform.Find("Pillar/Body");
		pillarBody.localScale = Vector3.one;
		// Body thickness grows 0.02 per level. Its z scale holds CurrentLevel disks plus 1.1 disk
		// heights, so at level 3 it is 4.1 times diskThickness.
		pillarBody.localScale = new Vector3(pillarBody.localScale.x + PlayerData.Instance.CurrentLevel * 0.02f, pillarBody.localScale.y + PlayerData.Instance.CurrentLevel * 0.02f, (PlayerData.Instance.CurrentLevel + 1f + basePlateThickness) * diskThickness);
		pillarHead.localScale = new Vector3(pillarHead.localScale.x + PlayerData.Instance.CurrentLevel * 0.02f, pillarHead.localScale.y + PlayerData.Instance.CurrentLevel * 0.02f, pillarHead.localScale.z + PlayerData.Instance.CurrentLevel * 0.02f);
		// The head sits at local height equal to the body's z scale, on top of the body.
		pillarHead.localPosition = new Vector3(pillarHead.localPosition.x, pillarBody.localScale.z, pillarHead.localPosition.z);
	}

	/// <summary>
	/// Empties all stacks, then rebuilds a continued game from PlayerPrefs or stacks CurrentLevel
	/// new disks on A.
	/// </summary>
	private void LevelInit()
	{
		PlayerData.Instance.CurrentLevelData.StackA.HanoiClear();
		PlayerData.Instance.CurrentLevelData.StackB.HanoiClear();
		PlayerData.Instance.CurrentLevelData.StackC.HanoiClear();
		// A continued game rebuilds all three stacks from their saved strings. When a lock was
		// active, it restores the saved stack names and calls LockDisk again.
		if (PlayerData.Instance.ContinueGame)
		{
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackA)), PlayerData.Instance.CurrentLevelData.StackA, HanoiType.A);
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackB)), PlayerData.Instance.CurrentLevelData.StackB, HanoiType.B);
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackC)), PlayerData.Instance.CurrentLevelData.StackC, HanoiType.C);
			// A name of "null" means no stack was saved and clears the field. Any name other than
			// StackA, StackB or StackC leaves the field unchanged.
			if (PlayerData.Instance.CurrentLevelData.DiskLocked)
			{
				string lockedStackName = PlayerPrefs.GetString(PlayerData.MiscKey.LockedStack.ToString());
				if (lockedStackName != null)
				{
					if (lockedStackName != "null")
					{
						if (lockedStackName == "StackA")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackA;
						}
						else if (lockedStackName == "StackB")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackB;
						}
						else if (lockedStackName == "StackC")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackC;
						}
					}
					else
					{
						PlayerData.Instance.CurrentLevelData.LockedStack = null;
					}
				}
				string unlockStackName = PlayerPrefs.GetString(PlayerData.MiscKey.UnlockStack.ToString());
				if (unlockStackName != null)
				{
					if (unlockStackName != "null")
					{
						if (unlockStackName == "StackA")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackA;
						}
						else if (unlockStackName == "StackB")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackB;
						}
						else if (unlockStackName == "StackC")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackC;
						}
					}
					else
					{
						PlayerData.Instance.CurrentLevelData.UnlockStack = null;
					}
				}
				// When both names were restored, LockDisk keeps that pair and just recolours the
				// top disk and places the arrow; otherwise it picks a new pair.
				LockDisk();
			}
			return;
		}
		// Disks go bottom up, largest first: at level 3, ids 3, 2 and 1 are pushed at heights 0, 1
		// and 2.
		for (int i = 0; i < PlayerData.Instance.CurrentLevel; i++)
		{
			int diskId = PlayerData.Instance.CurrentLevel - i;
			GenerateDisk(PlayerData.Instance.CurrentLevelData.StackA, i, diskId, HanoiType.A);
		}
	}

	/// <summary>
	/// Rebuilds one stack from a comma-separated string of disk ids. An empty string leaves it
	/// empty, and a non-numeric entry makes Convert.ToInt32 throw.
	/// </summary>
	private void ProcessStack(string strStack, HanoiStack stackX, HanoiType type)
	{
		if (strStack == string.Empty)
		{
			return;
		}
		string[] diskIds = strStack.Split(',');
		for (int i = 0; i < diskIds.Length; i++)
		{
			// Entries are read from last to first, so the last id ends up at the bottom: "1,2,3"
			// pushes 3, then 2, then 1.
			int diskId = Convert.ToInt32(diskIds[diskIds.Length - (i + 1)]);
			GenerateDisk(stackX, i, diskId, type);
		}
	}

	/// <summary>
	/// Creates one disk from the prefab, pushes it onto the stack, and places it idx disk heights
	/// above the stack's origin.
	/// </summary>
	private void GenerateDisk(HanoiStack stack, int idx, int diskId, HanoiType type)
	{
		GameObject diskObject = UnityEngine.Object.Instantiate(OraginalDisk);
		stack.HanoiPush(diskObject, DiskMaterialC);
		// Position is set after HanoiPush so the offset uses the placement the push gives the
		// disk.
		diskObject.transform.localPosition = Vector3.zero;
		diskObject.transform.position += Vector3.up * diskThickness * idx;
		// Size is 0.1 per id plus 0.3: id 1 gives 0.4 and id 5 gives 0.8.
		diskObject.transform.localScale = new Vector3(sizeStep * diskId + baseDiskSize, sizeStep * diskId + baseDiskSize, 1f);
		diskObject.name = "Hanoi_" + diskId;
		Disk disk = diskObject.GetComponent<Disk>();
		disk.Index = diskId;
		// Every disk's Disk.type is set to C, while its ZoneCollider type records the stack it was
		// created on.
		disk.type = HanoiType.C;
		disk.parentStack = stack;
		ZoneCollider zoneCollider = diskObject.GetComponent<ZoneCollider>();
		zoneCollider.type = type;
	}
}
