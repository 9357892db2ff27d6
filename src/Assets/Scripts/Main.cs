using System;
using SuperLibrary.ToolKit.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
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

	private float basePlateRadius = -1f;

	private float diskThickness = 0f;

	private Material DiskMaterialC;

	private Material DiskMaterialLock;

	public static bool PanelIsVisible = false;

	public static bool RollLocked = false;

	public static bool CameraReseting = false;

	public static bool DontDestorySceneIsExist = false;

	private UIEvent UIEventScript;

	private GameObject currentPopDisk;

	private int wasteTimeCounter = 0;

	private int elapsedTimeCounter = 0;

	private void ChangeSceneStyle()
	{
		if (DateTime.Now.Month == 1 || DateTime.Now.Month == 2 || DateTime.Now.Month == 12)
		{
			GameObject gameObject = GameObject.Find("Mountain").gameObject;
			gameObject.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("Texture/Model/Mountain_Albed_Winter", typeof(Texture)) as Texture;
			GameObject gameObject2 = GameObject.Find("Rocks").gameObject;
			for (int i = 0; i < gameObject2.transform.childCount; i++)
			{
				GameObject gameObject3 = gameObject2.transform.GetChild(i).gameObject;
				for (int j = 0; j < gameObject3.transform.childCount; j++)
				{
					gameObject3.transform.GetChild(j).gameObject.SetActive(value: true);
				}
			}
			GameObject gameObject4 = GameObject.Find("Trees").gameObject;
			for (int k = 0; k < gameObject4.transform.childCount; k++)
			{
				GameObject gameObject5 = gameObject4.transform.GetChild(k).gameObject;
				for (int l = 0; l < gameObject5.transform.childCount; l++)
				{
					gameObject5.transform.GetChild(l).gameObject.SetActive(value: true);
				}
			}
		}
	}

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
			OraginalDisk = (Resources.Load("Prefab/Disk", typeof(GameObject)) as GameObject);
			UnlockArrow = CZone.transform.Find("UnlockArrow").gameObject;
			Audio_StackPushError = Audios.Instance.GetAudio(Audios.Name.StackPushError);
			Audio_DiskDropdown = Audios.Instance.GetAudio(Audios.Name.DiskDropdown);
			Audio_DiskPopup = Audios.Instance.GetAudio(Audios.Name.DiskPopup);
			Audio_Recover = Audios.Instance.GetAudio(Audios.Name.Recover);
			Audio_Forzen = Audios.Instance.GetAudio(Audios.Name.Forzen);
			GameObject gameObject = GameObject.Find("Canvas");
			InfoBarContainer = gameObject.transform.Find("InfoBarContainer").gameObject;
			ButtonContainer = gameObject.transform.Find("ButtonContainer").gameObject;
			LevelBarText = InfoBarContainer.transform.Find("Level/Text").GetComponent<Text>();
			TimeBarText = InfoBarContainer.transform.Find("Time/Text").GetComponent<Text>();
			StepBarText = InfoBarContainer.transform.Find("Step/Text").GetComponent<Text>();
			Energy = ButtonContainer.transform.Find("Energy/Value").GetComponent<Image>();
			DiskMaterialC = (Resources.Load("Materials/DiskC", typeof(Material)) as Material);
			DiskMaterialLock = (Resources.Load("Materials/DiskLock", typeof(Material)) as Material);
			UIEventScript = gameObject.GetComponent<UIEvent>();
		}
		else
		{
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
		float num = 9f / 16f;
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			float num2 = 1080f;
			if (Screen.currentResolution.height < 1080)
			{
				num2 = 720f;
			}
			num2 -= 80f;
			Screen.SetResolution((int)(num2 * num), (int)num2, fullscreen: false);
		}
		if (DontDestorySceneIsExist)
		{
			Audio_BGM = null;
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(Audio_BGM);
			DontDestorySceneIsExist = true;
		}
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

	public void TimeBarUpdate()
	{
		if (SceneManager.GetActiveScene().name != "Main")
		{
			return;
		}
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
		if (PlayerData.Instance.Difficulty == 1 && !PlayerData.Instance.EnergyForzen)
		{
			Energy.fillAmount = (float)PlayerData.Instance.CurrentLevelData.CurrentEnergy / 9000f;
			if (Energy.fillAmount <= 0f)
			{
				PlayerData.Instance.CurrentLevelData.CurrentEnergy = 9000f;
				UIEventScript.ShowAccidentPanel();
			}
			if (!PlayerData.Instance.EnergyRecovering)
			{
				PlayerData.Instance.CurrentLevelData.CurrentEnergy -= 1f;
			}
			if ((float)PlayerData.Instance.CurrentLevelData.CurrentEnergy <= 3000f && !PlayerData.Instance.CurrentLevelData.DiskLocked && !PlayerData.Instance.EnergyRecovering)
			{
				LockDisk();
				UIEventScript.PlayWarning();
			}
		}
		UpdateTimeBarText();
	}

	private void LockDisk()
	{
		PlayerData.Instance.CurrentLevelData.DiskLocked = true;
		System.Random random = new System.Random((int)Time.realtimeSinceStartup * 10000);
		LockStackPool[] array = new LockStackPool[6]
		{
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackA, PlayerData.Instance.CurrentLevelData.StackB),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackA, PlayerData.Instance.CurrentLevelData.StackC),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackB, PlayerData.Instance.CurrentLevelData.StackA),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackB, PlayerData.Instance.CurrentLevelData.StackC),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackC, PlayerData.Instance.CurrentLevelData.StackA),
			new LockStackPool(PlayerData.Instance.CurrentLevelData.StackC, PlayerData.Instance.CurrentLevelData.StackB)
		};
		if (PlayerData.Instance.CurrentLevelData.LockedStack == null || PlayerData.Instance.CurrentLevelData.UnlockStack == null)
		{
			PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackC;
			PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackB;
			while (PlayerData.Instance.CurrentLevelData.LockedStack.Count <= 0)
			{
				int num = random.Next(0, 6);
				PlayerData.Instance.CurrentLevelData.LockedStack = array[num].LockedStack;
				PlayerData.Instance.CurrentLevelData.UnlockStack = array[num].UnlockStack;
			}
		}
		PlayerData.Instance.CurrentLevelData.LockedDisk = PlayerData.Instance.CurrentLevelData.LockedStack.HanoiPeek();
		PlayerData.Instance.CurrentLevelData.LockedDisk.GetComponent<MeshRenderer>().material = DiskMaterialLock;
		UnlockArrow.SetActive(value: true);
		UnlockArrow.transform.SetParent(PlayerData.Instance.CurrentLevelData.UnlockStack.stackZone);
		UnlockArrow.transform.localPosition = new Vector3(0f, PlayerData.Instance.CurrentLevelData.UnlockStack.pillarTop.localPosition.y + 0.5f, 0f);
	}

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
		UnlockArrow.SetActive(value: false);
		UIEventScript.StopWarning();
		RecoverEnergy();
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

	public void RecoverEnergy()
	{
		if (!(PlayerData.Instance.CurrentLevelData.CurrentEnergy >= 9000f))
		{
			if (PlayerData.Instance.EnergyForzen)
			{
				UIEventScript.UnForzen();
			}
			PlayerData.Instance.EnergyRecovering = true;
			Audio_Recover.volume = PlayerData.Instance.SoundVolume;
			Audio_Recover.Play();
			if (!IsInvoking("RecoveringEnergy"))
			{
				InvokeRepeating("RecoveringEnergy", 0f, 0.001f);
			}
		}
	}

	private void RecoveringEnergy()
	{
		PlayerData.Instance.CurrentLevelData.CurrentEnergy += 3f;
		if (PlayerData.Instance.CurrentLevelData.CurrentEnergy >= 9000f)
		{
			PlayerData.Instance.CurrentLevelData.CurrentEnergy = 9000f;
			PlayerData.Instance.EnergyRecovering = false;
			CancelInvoke("RecoveringEnergy");
		}
	}

	private void Update()
	{
		if (SceneManager.GetActiveScene().name == "Main")
		{
			SuperDebug.Log4GUI(SuperDebug.Info("TouchCount", Input.touchCount));
			if (!UIEventScript.BackMainMenuing && Input.GetMouseButtonUp(0) && !PanelIsVisible)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo = default(RaycastHit);
				if (Physics.Raycast(ray, out hitInfo))
				{
					ZoneCollider component = hitInfo.collider.GetComponent<ZoneCollider>();
					switch (component.type)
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

	public void InitHanoi()
	{
		if (SceneManager.GetActiveScene().name != "Main")
		{
			return;
		}
		if (PlayerData.Instance.ContinueGame)
		{
			PlayerData.Instance.CurrentLevel = PlayerData.Instance.TheLastLevel;
		}
		PlayerData.Instance.CurrentLevelData.StackA = new HanoiStack(AZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackA, "StackA");
		PlayerData.Instance.CurrentLevelData.StackB = new HanoiStack(BZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackB, "StackB");
		PlayerData.Instance.CurrentLevelData.StackC = new HanoiStack(CZone.transform.Find("DiskCollect").gameObject, PlayerData.StackType.StackC, "StackC");
		PanelIsVisible = false;
		diskThickness = OraginalDisk.GetComponent<MeshRenderer>().bounds.size.y;
		BasePlateInit();
		LevelInit();
		if (!PlayerData.Instance.ContinueGame)
		{
			PlayerData.Instance.CurrentLevelData.CompletedDisk = 0;
			PlayerData.Instance.CurrentLevelData.ElapsedStep = 0;
			PlayerData.Instance.CurrentLevelData.ElapsedTime.Reset();
			PlayerData.Instance.CurrentLevelData.CurrentEnergy = 9000f;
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

	public void InitHardMode()
	{
		Transform transform = ButtonContainer.transform.Find("Energy");
		Transform transform2 = ButtonContainer.transform.Find("Forzen");
		Transform transform3 = ButtonContainer.transform.Find("Recover");
		bool flag = PlayerData.Instance.Difficulty == 1;
		transform.gameObject.SetActive(flag);
		transform2.gameObject.SetActive(flag);
		transform3.gameObject.SetActive(flag);
		if (flag)
		{
			transform.Find("Value").GetComponent<Image>().fillAmount = (float)PlayerData.Instance.CurrentLevelData.CurrentEnergy / 9000f;
		}
		else
		{
			UnlockDisk(counterUnlockTimes: false);
		}
	}

	private void AdjustTextWidth(Transform textBar)
	{
		Transform transform = textBar.Find("Bar");
		Transform transform2 = textBar.Find("Text");
		RectTransform component = transform2.GetComponent<RectTransform>();
		Text component2 = transform2.GetComponent<Text>();
		component.sizeDelta = new Vector2((float)component2.text.Length * 16f + 5f, component.rect.height);
		RectTransform component3 = transform.GetComponent<RectTransform>();
		component3.sizeDelta = new Vector2((float)component2.text.Length * 16f + 5f + 100f, component3.rect.height);
	}

	private void UpdateUnlockTimesBarText()
	{
		GameObject gameObject = GameObject.Find("Canvas");
		Text component = gameObject.transform.Find("ButtonContainer/Roll/HardMode/Text").GetComponent<Text>();
		component.text = PlayerData.Instance.CurrentLevelData.UnlockTimes.ToString();
		AdjustTextWidth(component.transform.parent);
	}

	private void UpdateStepBarText()
	{
		StepBarText.text = PlayerData.Instance.CurrentLevelData.ElapsedStep + "/" + PlayerData.Instance.BestStep;
		AdjustTextWidth(StepBarText.transform.parent);
	}

	private void UpdateLevelBarText()
	{
		LevelBarText.text = PlayerData.Instance.CurrentLevelData.CompletedDisk + "/" + PlayerData.Instance.CurrentLevel + "/" + PlayerData.Instance.UnlockedLevel;
		AdjustTextWidth(LevelBarText.transform.parent);
	}

	private void UpdateTimeBarText()
	{
		TimeBarText.text = TimeSpan.FromSeconds(PlayerData.Instance.CurrentLevelData.ElapsedTime.Seconds).ToString();
		AdjustTextWidth(TimeBarText.transform.parent);
	}

	public void PopbackTheDisk()
	{
		if (currentPopDisk != null)
		{
			stackTheDisk(currentPopDisk.GetComponent<Disk>().parentStack, DiskMaterialC);
		}
	}

	private void stackTheDisk(HanoiStack stack, Material material)
	{
		if (currentPopDisk != null)
		{
			if (!stack.SameColliderHanoiType(currentPopDisk))
			{
				PlayerData.Instance.CurrentLevelData.ElapsedStep++;
				PlayerData.Instance.CurrentLevelData.UnSavedElapsedStep++;
				UpdateStepBarText();
			}
			Material material2 = material;
			Material material3 = currentPopDisk.GetComponent<MeshRenderer>().material;
			if (PlayerData.Instance.CurrentLevelData.UnlockStack != null)
			{
				if (material3.name.Contains(DiskMaterialLock.name) && stack.name != PlayerData.Instance.CurrentLevelData.UnlockStack.name)
				{
					material2 = DiskMaterialLock;
				}
				else
				{
					material2 = material;
				}
			}
			if (stack.HanoiPush(currentPopDisk, material2))
			{
				Audio_DiskDropdown.volume = PlayerData.Instance.SoundVolume * 0.5f;
				Audio_DiskDropdown.Play();
				if (PlayerData.Instance.CurrentLevelData.UnlockStack != null && stack.name == PlayerData.Instance.CurrentLevelData.UnlockStack.name && material3.name.Contains(DiskMaterialLock.name))
				{
					UnlockDisk();
				}
				else if (material3.name.Contains(DiskMaterialLock.name))
				{
					PlayerData.Instance.CurrentLevelData.LockedStack = stack;
				}
				if (stack.SameDiskHanoiType(currentPopDisk))
				{
					PlayerData.Instance.CurrentLevelData.CompletedDisk++;
					if (PlayerData.Instance.CurrentLevelData.CompletedDisk == PlayerData.Instance.CurrentLevel)
					{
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
				Audio_StackPushError.volume = PlayerData.Instance.SoundVolume;
				Audio_StackPushError.Play();
			}
		}
		else
		{
			if (stack.Count > 0)
			{
				Audio_DiskPopup.volume = PlayerData.Instance.SoundVolume * 0.5f;
				Audio_DiskPopup.Play();
			}
			currentPopDisk = stack.HanoiPop();
			if (stack.SameDiskHanoiType(currentPopDisk))
			{
				PlayerData.Instance.CurrentLevelData.CompletedDisk--;
			}
		}
		UpdateLevelBarText();
	}

	private void BasePlateInit()
	{
		basePlateRadius = -1f;
		PillarInit(ref AZone);
		PillarInit(ref BZone);
		PillarInit(ref CZone);
		float num = basePlateRadius / Mathf.Cos(30f * ((float)Math.PI / 180f));
		float num2 = num * Mathf.Sin(30f * ((float)Math.PI / 180f));
		CZone.transform.localPosition = new Vector3(0f, 0f, num);
		AZone.transform.localPosition = new Vector3(0f - basePlateRadius, 0f, 0f - num2);
		BZone.transform.localPosition = new Vector3(basePlateRadius, 0f, 0f - num2);
		Transform transform = Plates.transform.Find("Mountain");
		Transform transform2 = Plates.transform.Find("Rocks");
		Transform transform3 = Plates.transform.Find("Trees");
		float num3;
		if (PlayerData.Instance.ContinueGame)
		{
			num3 = (float)PlayerData.Instance.TheLastLevel / 16f;
		}
		else
		{
			num3 = PlayerData.Instance.CurrentLevel / 16f;
		}
		if (num3 < 1f)
		{
			num3 = 1f;
		}
		Vector3 localScale = Vector3.one * num3;
		transform.localScale = localScale;
		transform2.localScale = localScale;
		transform3.localScale = localScale;
	}

	private void PillarInit(ref GameObject zone)
	{
		Vector3 vector = Vector3.one * (float)(int)PlayerData.Instance.CurrentLevel * 0.1f;
		vector = new Vector3(vector.x + baseDiskSize, vector.y + baseDiskSize, 1f);
		Transform transform = zone.transform.Find("BasePlate");
		transform.transform.localScale = vector;
		BasePlateBounds.transform.localScale = vector;
		if (basePlateRadius < 0f)
		{
			basePlateRadius = BasePlateBounds.GetComponent<MeshRenderer>().bounds.size.y / 2f;
		}
		Transform transform2 = zone.transform.Find("Pillar/Head");
		transform2.transform.localScale = Vector3.one;
		Transform transform3 = zone.transform.Find("Pillar/Body");
		transform3.transform.localScale = Vector3.one;
		transform3.transform.localScale = new Vector3(transform3.transform.localScale.x + (float)(int)PlayerData.Instance.CurrentLevel * 0.02f, transform3.transform.localScale.y + (float)(int)PlayerData.Instance.CurrentLevel * 0.02f, ((float)(int)PlayerData.Instance.CurrentLevel + 1f + basePlateThickness) * diskThickness);
		transform2.transform.localScale = new Vector3(transform2.transform.localScale.x + (float)(int)PlayerData.Instance.CurrentLevel * 0.02f, transform2.transform.localScale.y + (float)(int)PlayerData.Instance.CurrentLevel * 0.02f, transform2.transform.localScale.z + (float)(int)PlayerData.Instance.CurrentLevel * 0.02f);
		transform2.transform.localPosition = new Vector3(transform2.transform.localPosition.x, transform3.transform.localScale.z, transform2.transform.localPosition.z);
	}

	private void LevelInit()
	{
		PlayerData.Instance.CurrentLevelData.StackA.HanoiClear();
		PlayerData.Instance.CurrentLevelData.StackB.HanoiClear();
		PlayerData.Instance.CurrentLevelData.StackC.HanoiClear();
		if (PlayerData.Instance.ContinueGame)
		{
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackA)), PlayerData.Instance.CurrentLevelData.StackA, HanoiType.A);
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackB)), PlayerData.Instance.CurrentLevelData.StackB, HanoiType.B);
			ProcessStack(PlayerPrefs.GetString(PlayerData.Instance.GetDataKey(PlayerData.StackType.StackC)), PlayerData.Instance.CurrentLevelData.StackC, HanoiType.C);
			if (PlayerData.Instance.CurrentLevelData.DiskLocked)
			{
				PlayerData.MiscKey key = PlayerData.MiscKey.LockedStack;
				string text = PlayerPrefs.GetString(key.ToString());
				if (text != null)
				{
					if (!(text == "null"))
					{
						if (text == "StackA")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackA;
						}
						else if (text == "StackB")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackB;
						}
						else if (text == "StackC")
						{
							PlayerData.Instance.CurrentLevelData.LockedStack = PlayerData.Instance.CurrentLevelData.StackC;
						}
					}
					else
					{
						PlayerData.Instance.CurrentLevelData.LockedStack = null;
					}
				}
				PlayerData.MiscKey key2 = PlayerData.MiscKey.UnlockStack;
				string text2 = PlayerPrefs.GetString(key2.ToString());
				if (text2 != null)
				{
					if (!(text2 == "null"))
					{
						if (text2 == "StackA")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackA;
						}
						else if (text2 == "StackB")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackB;
						}
						else if (text2 == "StackC")
						{
							PlayerData.Instance.CurrentLevelData.UnlockStack = PlayerData.Instance.CurrentLevelData.StackC;
						}
					}
					else
					{
						PlayerData.Instance.CurrentLevelData.UnlockStack = null;
					}
				}
				LockDisk();
			}
			return;
		}
		for (int num = 0; num < PlayerData.Instance.CurrentLevel; num++)
		{
			int diskId = PlayerData.Instance.CurrentLevel - num;
			GenerateDisk(PlayerData.Instance.CurrentLevelData.StackA, num, diskId, HanoiType.A);
		}
	}

	private void ProcessStack(string strStack, HanoiStack stackX, HanoiType type)
	{
		if (!(strStack != string.Empty))
		{
			return;
		}
		string[] array = strStack.Split(',');
		for (int i = 0; i < array.Length; i++)
		{
			int diskId = Convert.ToInt32(array[array.Length - (i + 1)]);
			GenerateDisk(stackX, i, diskId, type);
		}
	}

	private void GenerateDisk(HanoiStack stack, int idx, int diskId, HanoiType type)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(OraginalDisk);
		stack.HanoiPush(gameObject, DiskMaterialC);
		gameObject.transform.localPosition = default(Vector3);
		gameObject.transform.position += Vector3.up * diskThickness * (float)idx;
		gameObject.transform.localScale = new Vector3(sizeStep * (float)diskId + baseDiskSize, sizeStep * (float)diskId + baseDiskSize, 1f);
		gameObject.name = "Hanoi_" + diskId;
		Disk component = gameObject.GetComponent<Disk>();
		component.Index = diskId;
		component.type = HanoiType.C;
		component.parentStack = stack;
		ZoneCollider component2 = gameObject.GetComponent<ZoneCollider>();
		component2.type = type;
	}
}
