/*
 * Drives the menus and dialogs of the Main scene and of the other scene, the start menu that
 * Event_OnClick_BackMainMenu_Ok loads as Start. Start finds the containers, panels, button
 * listeners and sounds once, choosing the Main set or the start-menu set by the active scene's
 * name, and wires the Options and Achievement controls in both scenes. ShowPanel opens a panel
 * under PanelContainer and records it, raising Main.PanelIsVisible and stopping the Main time bar.
 * HidePanel closes the recorded panel, restarts the time bar and remembers that panel, so a
 * cancelled back-to-menu prompt can return to the Accident dialog. Options edits stay in local
 * fields until Ok copies them into PlayerData.Instance, saves, and may rebuild the level through
 * ReInit. Timed effects run on Invoke and InvokeRepeating keyed by method-name strings, so
 * renaming those methods stops them without a compile error.
 */
#region Library
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
#endregion

public class UIEvent : MonoBehaviour
{
    #region Script
    /// <summary>
    /// Looked up once in Start, from the object named Hanoi and from Camera.main. ShowPanel and
    /// HidePanel call into MainScript on every open and close, and ReInit uses both references.
    /// </summary>
    Main                    MainScript;
    CameraControl           CameraControlScript;
    #endregion

    #region Panel
    /// <summary>
    /// PanelInit fills only the active scene's panels, so the other scene's fields stay null.
    /// CurrentVisablePanel is the panel ShowPanel last opened and PreviousPanel the one HidePanel
    /// last closed. HidePanel uses that pair to decide whether a cancel returns to the Accident
    /// dialog.
    /// </summary>
    GameObject              PanelContainer,
                            ButtonContainer,
                            PanelOptions,
                            PanelAchievement,
                            PanelBackToMenu,
                            PanelAccident,
                            PanelCountDown,
                            PanelCompletedDialog,
                            PanelResetGame,
                            PanelExitGame,
                            PanelNewGame,
                            PanelCnmb,
                            PanelDonate,
                            PanelRanking,
                            CurrentVisablePanel,
                            PreviousPanel;
                            
    Image                   BtnRoll;
    /// <summary>
    /// Set in ShowCompletedDialogPanel just before the step count-up starts and read on every tick
    /// of AnimationCounterCompletedData, so that assignment must stay ahead of the InvokeRepeating
    /// call.
    /// </summary>
    GameObject              StepCounter;
    Image                   TitleAccident,
                            TitleCompletedDialog;
    /// <summary>
    /// Countdown value: PrepareCountDown shows it and then decrements it once per second. Once it
    /// is at or below zero, ShowCountDownPanel does nothing, so it must be set back to a positive
    /// value before another countdown can run.
    /// </summary>
    [HideInInspector]
    public int              PrepareCountDownNumber = 3;
    #endregion

    #region Achievement
    /// <summary>
    /// Rows of the Achievement panel, looked up again each time Event_OnClick_ShowAchievement runs.
    /// Achievement_Init compares its argument with these references to pick which count-up
    /// animation to start.
    /// </summary>
    GameObject              Achievement_FirstCompleted,
                            Achievement_PerfectCompleted,
                            Achievement_MoveTimes,
                            Achievement_UnlockTimes,
                            Achievement_WasteStep,
                            Achievement_WasteTime;
    #endregion

    #region Audio
    /// <summary>
    /// Sources obtained from Audios.Instance in AudioInit. The countdown and warning sources are
    /// fetched only in the Main scene, so PrepareCountDown, PlayWarning and StopWarning depend on
    /// running there. Each source is given PlayerData.Instance.SoundVolume just before it plays.
    /// </summary>
    AudioSource             Audio_ShowPanel,
                            Audio_ButtonClick,
                            Audio_ButtonOver,
                            Audio_CounterDown,
                            Audio_CounterDownOver,
                            Audio_Warning,
                            Audio_Counter;
    #endregion

    #region PlayerData
    /// <summary>
    /// Enum value lists filled when the Options panel opens. Their lengths bound the wrap-around of
    /// the language and difficulty pickers, so those arrows rely on the panel having been opened
    /// first.
    /// </summary>
    Array                   languageTypeArray,
                            difficultyTypeArray;
    /// <summary>
    /// Snapshot taken when the Options panel opens. Event_OnClick_Options_Ok compares the level and
    /// difficulty with it to decide whether to rebuild the level. InitMainMenu compares the
    /// language with it to decide whether to reload the start-menu sprites.
    /// </summary>
    int                     originalOptionsLevel,
                            originalOptionsLanguage,
                            originalOptionsDifficulty;
    #endregion

    #region Options
    /// <summary>
    /// Candidate values edited in the Options panel. Nothing reaches PlayerData until Ok, so Cancel
    /// discards them just by hiding the panel. InitMainMenu also resets optionsLanguage to the
    /// saved language, and optionsLanguage drives LanguageType.
    /// </summary>
    float                   optionsSoundVolume,
                            optionsMusicVolume;
    int                     optionsLevel,
                            optionsDifficulty,
                            optionsLanguage;
    /// <summary>
    /// Set true by Event_OnClick_BackMainMenu_Ok just before the Start scene loads. Set false when
    /// HidePanel takes the Accident return path.
    /// </summary>
    [HideInInspector]
    public bool             BackMainMenuing = false;
    #endregion

    #region Other
    /// <summary>
    /// Progress of the achievement count-ups. Each counter starts at 0, rises by one per tick and
    /// returns to 0 when its animation ends, so a reopened panel counts up from zero again.
    /// wasteStepAnimationValue holds the WasteStep goal stored by Achievement_Init, and
    /// animationElapsedStep is the running count of the completed-level dialog.
    /// </summary>
    int                    firstCompletedAnimationCounter = 0,
                           perfectCompletedAnimationCounter = 0,
                           moveTimesAnimationCounter = 0,
                           unlockTimesAnimationCounter = 0,
                           wasteStepAnimationCounter = 0,
                           wasteTimeAnimationCounter = 0,
                           wasteStepAnimationValue = 0,
                           animationElapsedStep = 0;

    /// <summary>
    /// Options widgets cached by Event_OnClick_ShowOptions. The picker handlers write to them, so
    /// they are usable only after the panel has been opened once.
    /// </summary>
    Image                  SoundVolumeImage,
                           MusicVolumeImage,
                           LanguageTypeImage,
                           LevelLockedImage,
                           DifficultyLockedImage,
                           DifficultyTypeImage;
                           
    Text                   LevelText;

    /// <summary>
    /// Maps optionsLanguage to the suffix used in sprite paths: 0 gives Eng, 1 gives Chs, and any
    /// other value falls back to Eng. It reads the candidate language, not PlayerData, so sprites
    /// loaded while Options is being edited follow the language picked there.
    /// </summary>
    string                 LanguageType
                            {
                                get
                                {
                                    string type = "Eng";
                                    switch(optionsLanguage)
                                    {
                                        case 0 : type = "Eng"; break;
                                        case 1 : type = "Chs"; break;
                                    }
                                    return type;
                                }
                            }
    #endregion


    #region Default
    /// <summary>
    /// The order matters. MainScript and both containers must be found before InitMainMenu,
    /// PanelInit and BtnBindEvent use them. AudioInit can run last because none of the setup
    /// methods plays a sound; sounds play only later, from listeners and timers.
    /// </summary>
    void Start()
    {
        #region Script
        MainScript             = GameObject.Find("Hanoi").GetComponent<Main>();
        CameraControlScript    = Camera.main.GetComponent<CameraControl>();
        #endregion

        #region Panel
        ButtonContainer      = GameObject.Find("Canvas").transform.Find("ButtonContainer").gameObject;
        PanelContainer       = GameObject.Find("Canvas").transform.Find("PanelContainer").gameObject;
        #endregion

        InitMainMenu();
        PanelInit();
        BtnBindEvent();
        AudioInit();        
    }
    /// <summary>
    /// The countdown and warning sources exist only in Main. The counter, panel, click and hover
    /// sources are fetched in both scenes, because the Options and Achievement panels use them
    /// everywhere.
    /// </summary>
    void AudioInit()
    {
        if(SceneManager.GetActiveScene().name == "Main")
        {
            Audio_CounterDown       = Audios.Instance.GetAudio(Audios.Name.CounterDown, true, false);
            Audio_CounterDownOver   = Audios.Instance.GetAudio(Audios.Name.CounterDownOver, true, false);
            Audio_Warning           = Audios.Instance.GetAudio(Audios.Name.Warning, true, true);
        }
        Audio_Counter           = Audios.Instance.GetAudio(Audios.Name.Counter, true, true);
        Audio_ShowPanel         = Audios.Instance.GetAudio(Audios.Name.ShowPanel, true, false);
        Audio_ButtonClick       = Audios.Instance.GetAudio(Audios.Name.ButtonClick, true, false);
        Audio_ButtonOver        = Audios.Instance.GetAudio(Audios.Name.ButtonOver, true, false);
    }
    /// <summary>
    /// Each button is found by its path under ButtonContainer or PanelContainer. If a child in the
    /// hierarchy is renamed, Find returns null and GetComponent throws here, so the scene names
    /// must match these strings. The cancel handlers are wrapped in lambdas because a method group
    /// with an optional parameter cannot convert to the parameterless UnityAction that AddListener
    /// takes.
    /// </summary>
    void BtnBindEvent()
    {
        Button bind;
        
        if(SceneManager.GetActiveScene().name == "Main")
        {
            bind = ButtonContainer.transform.Find("Options/Button").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowOptions);

            bind = ButtonContainer.transform.Find("Achievement/Button").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowAchievement);

            bind = ButtonContainer.transform.Find("Roll/Button").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_Roll);

            bind = ButtonContainer.transform.Find("BackMainMenu/Button").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowBackMainMenu);

            bind = ButtonContainer.transform.Find("ResetGame/Button").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowResetGame);


            
            
            // The completed dialog offers a retry of the same level or a move to the next one.
            // Both handlers rebuild through ReInit.
            bind = PanelContainer.transform.Find("CompletedDialog/ReChallengeBtn").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ReChallenge);

            bind = PanelContainer.transform.Find("CompletedDialog/NextChallengeBtn").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_NextChallenge);



            // From the out-of-energy dialog, the back-to-menu button saves and leaves at once,
            // without the BackToMenu confirmation.
            bind = PanelContainer.transform.Find("Accident/ReChallengeBtn").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ReChallenge);
            bind = PanelContainer.transform.Find("Accident/BackToMenuBtn").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_BackMainMenu_Ok);









            
            
            // In the confirmation dialogs, Ok runs the action and Cancel goes through
            // Event_OnClick_Cancel with isCancel true, which lets HidePanel take the Accident
            // return path.
            bind = PanelContainer.transform.Find("BackToMenu/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_BackMainMenu_Ok(); });
            
            bind = PanelContainer.transform.Find("BackToMenu/Btn_Cancel").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

            bind = PanelContainer.transform.Find("ResetGame/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_ResetGame_Ok(); });

            bind = PanelContainer.transform.Find("ResetGame/Btn_Cancel").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });
            
            // Right after binding, the Forzen and Recover buttons get their count labels and
            // interactable state from the ball counts in PlayerData.
            bind = ButtonContainer.transform.Find("Forzen/Button").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_ForzenEnergy(); });
            ForzenButtonIsActive();
            
            bind = ButtonContainer.transform.Find("Recover/Button").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_RecoverEnergy(); });
            RecoverButtonIsActive();
            



        }
        else
        {
            // The start-menu buttons are direct children of ButtonContainer, except the donate
            // button, which sits under Donate.
            bind = ButtonContainer.transform.Find("Start").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_StartGame);
            
            bind = ButtonContainer.transform.Find("Continue").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_Continue);

            bind = ButtonContainer.transform.Find("Achievement").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowAchievement);

            bind = ButtonContainer.transform.Find("Ranking").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_Ranking);
            
            bind = ButtonContainer.transform.Find("Options").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowOptions);

            bind = ButtonContainer.transform.Find("Exit").GetComponent<Button>(); 
            bind.onClick.AddListener(Event_OnClick_ShowExitConfirm); 
            
            bind = ButtonContainer.transform.Find("CNMB").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ShowCnmb);

            bind = ButtonContainer.transform.Find("Donate/BtnDonate").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_Donate);
            
            
            
            // The Cnmb, Donate and Ranking panels have only an Ok button, and it closes them.
            bind = PanelContainer.transform.Find("Cnmb/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

            bind = PanelContainer.transform.Find("Donate/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

            bind = PanelContainer.transform.Find("Ranking/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

            bind = PanelContainer.transform.Find("NewGame/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_NewGame_Ok);

            bind = PanelContainer.transform.Find("NewGame/Btn_Cancel").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

            bind = PanelContainer.transform.Find("ExitConfirm/Btn_Ok").GetComponent<Button>();
            bind.onClick.AddListener(Event_OnClick_ExitGame_Ok);

            bind = PanelContainer.transform.Find("ExitConfirm/Btn_Cancel").GetComponent<Button>();
            bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });
        }
        


        

        // Each volume arrow moves its bar by 0.10. Image clamps fillAmount to 0..1, so ten presses
        // from 0 reach 1 and any further press changes nothing.
        bind = PanelContainer.transform.Find("Options/ItemSound/BtnLeft").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_SoundVolume(-0.10f); });
        
        bind = PanelContainer.transform.Find("Options/ItemSound/BtnRight").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_SoundVolume(0.10f); });                

        bind = PanelContainer.transform.Find("Options/ItemMusic/BtnLeft").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_MusicVolume(-0.10f); });
        
        bind = PanelContainer.transform.Find("Options/ItemMusic/BtnRight").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_MusicVolume(0.10f); });
        
        bind = PanelContainer.transform.Find("Options/ItemLanguage/BtnLeft").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Language(-1); });

        bind = PanelContainer.transform.Find("Options/ItemLanguage/BtnRight").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Language(1); });    
        
        bind = PanelContainer.transform.Find("Options/ItemLevel/BtnLeft").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Level(-1); });

        bind = PanelContainer.transform.Find("Options/ItemLevel/BtnRight").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Level(1); }); 

        bind = PanelContainer.transform.Find("Options/ItemDifficulty/BtnLeft").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Difficulty(-1); });

        bind = PanelContainer.transform.Find("Options/ItemDifficulty/BtnRight").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Difficulty(1); });       
        
        bind = PanelContainer.transform.Find("Options/Btn_Ok").GetComponent<Button>();
        bind.onClick.AddListener(Event_OnClick_Options_Ok);
        
        bind = PanelContainer.transform.Find("Options/Btn_Cancel").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

        bind = PanelContainer.transform.Find("Achievement/Btn_Cancel").GetComponent<Button>();
        bind.onClick.AddListener(() => { Event_OnClick_Cancel(); });

    }
    /// <summary>
    /// Caches only the active scene's dialogs, plus Achievement and Options, which both scenes
    /// have. Handlers bound for the other scene would find null here.
    /// </summary>
    void PanelInit()
    {
        if(SceneManager.GetActiveScene().name == "Main")
        {
            PanelBackToMenu             = PanelContainer.transform.Find("BackToMenu").gameObject;
            PanelResetGame              = PanelContainer.transform.Find("ResetGame").gameObject;
            PanelAccident               = PanelContainer.transform.Find("Accident").gameObject;
            PanelCountDown              = PanelContainer.transform.Find("CountDown").gameObject;
            PanelCompletedDialog        = PanelContainer.transform.Find("CompletedDialog").gameObject;
        }
        else
        {
            PanelExitGame               = PanelContainer.transform.Find("ExitConfirm").gameObject;
            PanelNewGame                = PanelContainer.transform.Find("NewGame").gameObject;
            PanelCnmb                   = PanelContainer.transform.Find("Cnmb").gameObject;
            PanelDonate                 = PanelContainer.transform.Find("Donate").gameObject;
            PanelRanking                = PanelContainer.transform.Find("Ranking").gameObject;
        }

        PanelAchievement                = PanelContainer.transform.Find("Achievement").gameObject;
        PanelOptions                    = PanelContainer.transform.Find("Options").gameObject;
    
    
    }
    #endregion

    #region Function
    /// <summary>
    /// Returns while a freeze is running, so repeated clicks cannot stack timers. Otherwise it
    /// spends one ForzenBall, switches the energy bar to its Forzen sprite, plays Main's
    /// Audio_Forzen and schedules UnForzen 60 seconds later.
    /// </summary>
    public void Event_OnClick_ForzenEnergy()
    {
        if(PlayerData.Instance.EnergyForzen)
            return;

        PlayerData.Instance.ForzenBall -= 1;

        Image tempImage                 = ButtonContainer.transform.Find("Energy/Value").GetComponent<Image>();
        tempImage.sprite                = Resources.Load("Texture/UI/UI_Btn_Roll_Energy_Forzen", typeof(Sprite)) as Sprite;

        MainScript.Audio_Forzen.volume  = PlayerData.Instance.SoundVolume;
        MainScript.Audio_Forzen.Play();

        PlayerData.Instance.EnergyForzen    = true;
        Invoke("UnForzen", 60.0f);

        // ForzenButtonIsActive refreshes the label and button state with the new count. The
        // cooldown overlay starts only while balls remain, because with none left the button is
        // already disabled.
        if(ForzenButtonIsActive())
        {
            tempImage                  = ButtonContainer.transform.Find("Forzen/CoolDown").GetComponent<Image>();
            tempImage.gameObject.SetActive(true);
            tempImage.fillAmount       = 1.0f;
            // The overlay drains by 1/6000 per call, with one call every 0.02 seconds. That is
            // 6000 calls, nominally 120 seconds, before ForzenCoolDown hides the overlay and
            // cancels itself.
            InvokeRepeating("ForzenCoolDown", 0, 0.02f);
        }
    }
    
    /// <summary>
    /// Keeps the Forzen button in step with PlayerData: it is enabled and labelled with the count
    /// while ForzenBall is above zero. The same test is returned so callers can decide whether to
    /// start the overlay.
    /// </summary>
    public bool ForzenButtonIsActive()
    {
        Button  tempButton  = ButtonContainer.transform.Find("Forzen/Button").GetComponent<Button>();
        tempButton.interactable = PlayerData.Instance.ForzenBall > 0;
        Text tempText       = ButtonContainer.transform.Find("Forzen/Text").GetComponent<Text>();
        tempText.text       = PlayerData.Instance.ForzenBall.ToString();

        return PlayerData.Instance.ForzenBall > 0;
    }

    /// <summary>
    /// Ends the freeze by clearing the flag and restoring the normal energy sprite. CancelInvoke
    /// drops the pending 60-second call, so calling this early does not make it run a second time.
    /// </summary>
    public void UnForzen()
    {
        PlayerData.Instance.EnergyForzen = false;
        Image tempImage = ButtonContainer.transform.Find("Energy/Value").GetComponent<Image>();
        tempImage.sprite = Resources.Load("Texture/UI/UI_Btn_Roll_Energy", typeof(Sprite)) as Sprite;

        CancelInvoke("UnForzen");
    }
    /// <summary>
    /// Returns while PlayerData reports a recovery in progress. Otherwise it spends one RecoverBall
    /// and hands the refill to MainScript.RecoverEnergy. If balls remain, it starts the same
    /// overlay drain as the freeze button, 1/6000 every 0.02 seconds.
    /// </summary>
    public void Event_OnClick_RecoverEnergy()
    {
        if(PlayerData.Instance.EnergyRecovering)
            return;
        PlayerData.Instance.RecoverBall -= 1;

        MainScript.RecoverEnergy();
        if(RecoverButtonIsActive())
        {
            Image tempImage                  = ButtonContainer.transform.Find("Recover/CoolDown").GetComponent<Image>();
            tempImage.gameObject.SetActive(true);
            tempImage.fillAmount       = 1.0f;
            InvokeRepeating("RecoverCoolDown", 0, 0.02f);
        }
    }
    /// <summary>
    /// Does for RecoverBall and the Recover button what ForzenButtonIsActive does for ForzenBall.
    /// </summary>
    public bool RecoverButtonIsActive()
    {
        Button tempButton   = ButtonContainer.transform.Find("Recover/Button").GetComponent<Button>();
        tempButton.interactable = PlayerData.Instance.RecoverBall > 0;
        Text tempText       = ButtonContainer.transform.Find("Recover/Text").GetComponent<Text>();
        tempText.text       = PlayerData.Instance.RecoverBall.ToString();

        return PlayerData.Instance.RecoverBall > 0;
    }
    /// <summary>
    /// Plays the hover sound for the button passed in. It is skipped on Android and for buttons
    /// that are not interactable, so a disabled Forzen or Recover button stays silent.
    /// </summary>
    public void Event_OnOver(Button overBtn)
    {
        if(overBtn.interactable && Application.platform != RuntimePlatform.Android)
        {
            Audio_ButtonOver.volume = PlayerData.Instance.SoundVolume;
            Audio_ButtonOver.Play();
        }      
    }

    /// <summary>
    /// The overlay is looked up on every call. Image clamps fillAmount, so the last subtraction
    /// lands exactly on 0 and the &lt;= 0 test ends the timer.
    /// </summary>
    void ForzenCoolDown()
    {
        Image tempImage = ButtonContainer.transform.Find("Forzen/CoolDown").GetComponent<Image>();
        tempImage.fillAmount -= (1.0f / 6000.0f);
        if(tempImage.fillAmount <= 0)
        {
            tempImage.gameObject.SetActive(false);
            CancelInvoke("ForzenCoolDown");
        }
    }

    /// <summary>
    /// The same drain as ForzenCoolDown, for the Recover overlay. The two run as separately named
    /// invokes and can overlap.
    /// </summary>
    void RecoverCoolDown()
    {
        Image tempImage = ButtonContainer.transform.Find("Recover/CoolDown").GetComponent<Image>();
        tempImage.fillAmount -= (1.0f / 6000.0f);
        if(tempImage.fillAmount <= 0)
        {
            tempImage.gameObject.SetActive(false);
            CancelInvoke("RecoverCoolDown");
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// Loads the row's title sprite for the given language, restarts the shared counter sound, and
    /// starts the count-up whose row reference matches achievementType. WasteStep alone keeps
    /// currentCompleted as its goal, because its total adds the current level's extra steps, which
    /// PlayerData does not hold. The other rows read their goal from PlayerData on every tick.
    /// </summary>
    void Achievement_Init(GameObject achievementType, string typeString, string languageType, int currentCompleted, int completedTarget)
    {
        Image   tempImage = achievementType.transform.Find("Title").GetComponent<Image>();
        tempImage.sprite = Resources.Load("Texture/UI/UI_Achievement_Title_" + typeString + "_" + languageType, typeof(Sprite)) as Sprite;
        tempImage.SetNativeSize();

        Audio_Counter.volume = PlayerData.Instance.SoundVolume;
        Audio_Counter.Play();

        if(achievementType == Achievement_FirstCompleted)
            InvokeRepeating("AnimationAchievement_FirstCompleted", 0, 0.005f);

        if(achievementType == Achievement_PerfectCompleted)
            InvokeRepeating("AnimationAchievement_PerfectCompleted", 0, 0.005f);

        if(achievementType == Achievement_MoveTimes)
            InvokeRepeating("AnimationAchievement_MoveTimes", 0, 0.005f);

        if(achievementType == Achievement_UnlockTimes)
            InvokeRepeating("AnimationAchievement_UnlockTimes", 0, 0.005f);

        if(achievementType == Achievement_WasteStep)
        {
            wasteStepAnimationValue = currentCompleted;
            InvokeRepeating("AnimationAchievement_WasteStep", 0, 0.005f);
        }

        if(achievementType == Achievement_WasteTime)
            InvokeRepeating("AnimationAchievement_WasteTime", 0, 0.005f);
    }
    /// <summary>
    /// Draws one row: the Fill bar shows current/target and the Level text shows "current /
    /// target". For example, 3 of 10 gives a fill of 0.3 and the text 3 / 10. A value above the
    /// target is clamped to a full bar by Image, and a target of 0 does not throw because the
    /// division is in float.
    /// </summary>
    void AnimationAchievement(GameObject achievementType, int currentCompleted, int completedTarget)
    {
        Image image = achievementType.transform.Find("Fill").GetComponent<Image>();
        image.fillAmount = ((float)currentCompleted / (float)completedTarget);
        
        Text text = achievementType.transform.Find("Level").GetComponent<Text>();
        text.text = currentCompleted.ToString() + " / " + completedTarget.ToString();
    }
    /// <summary>
    /// One tick of the FirstCompleted count-up, every 0.005 seconds. The counter is drawn before
    /// the comparison, so with FirstCompleted at 3 the row shows 0, 1, 2 and 3, and the tick that
    /// shows 3 ends the animation. When it ends, the counter returns to 0 and the shared
    /// Audio_Counter stops only if no other count-up is still invoking. The sound therefore lasts
    /// until the longest row finishes.
    /// </summary>
    void AnimationAchievement_FirstCompleted()
    {
        AnimationAchievement(Achievement_FirstCompleted, firstCompletedAnimationCounter, PlayerData.Instance.FirstCompletedTarget);

        if(firstCompletedAnimationCounter < PlayerData.Instance.FirstCompleted)
            firstCompletedAnimationCounter++;
        else
        {
            firstCompletedAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_PerfectCompleted") ||
               IsInvoking("AnimationAchievement_MoveTimes") ||
               IsInvoking("AnimationAchievement_UnlockTimes") ||
               IsInvoking("AnimationAchievement_WasteStep") ||
               IsInvoking("AnimationAchievement_WasteTime"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }
            CancelInvoke("AnimationAchievement_FirstCompleted");
        }
    }
    /// <summary>
    /// Follows the same pattern as AnimationAchievement_FirstCompleted, counting up to
    /// PrefectCompleted against PrefectCompletedTarget.
    /// </summary>
    void AnimationAchievement_PerfectCompleted()
    {
        AnimationAchievement(Achievement_PerfectCompleted, perfectCompletedAnimationCounter, PlayerData.Instance.PrefectCompletedTarget);

        if(perfectCompletedAnimationCounter < PlayerData.Instance.PrefectCompleted)
            perfectCompletedAnimationCounter++;
        else
        {
            perfectCompletedAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_FirstCompleted") ||
               IsInvoking("AnimationAchievement_MoveTimes") ||
               IsInvoking("AnimationAchievement_UnlockTimes") ||
               IsInvoking("AnimationAchievement_WasteStep") ||
               IsInvoking("AnimationAchievement_WasteTime"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }
            CancelInvoke("AnimationAchievement_PerfectCompleted");
        }
    }
    /// <summary>
    /// Same pattern, counting up to MoveTimes, which Event_OnClick_ShowAchievement has just raised
    /// by the level's unsaved steps. A large total takes one tick per unit, at 0.005 seconds each,
    /// before the row settles.
    /// </summary>
    void AnimationAchievement_MoveTimes()
    {
        AnimationAchievement(Achievement_MoveTimes, moveTimesAnimationCounter, PlayerData.Instance.MoveTimesTarget);

        if(moveTimesAnimationCounter < PlayerData.Instance.MoveTimes)
            moveTimesAnimationCounter++;
        else
        {
            moveTimesAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_FirstCompleted") ||
               IsInvoking("AnimationAchievement_PerfectCompleted") ||
               IsInvoking("AnimationAchievement_UnlockTimes") ||
               IsInvoking("AnimationAchievement_WasteStep") ||
               IsInvoking("AnimationAchievement_WasteTime"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }            
            CancelInvoke("AnimationAchievement_MoveTimes");
        }
    }
    /// <summary>
    /// Same pattern, counting up to UnlockTimes, which also includes the level's unsaved unlocks.
    /// </summary>
    void AnimationAchievement_UnlockTimes()
    {
        AnimationAchievement(Achievement_UnlockTimes, unlockTimesAnimationCounter, PlayerData.Instance.UnlockTimesTarget);

        if(unlockTimesAnimationCounter < PlayerData.Instance.UnlockTimes)
            unlockTimesAnimationCounter++;
        else
        {
            unlockTimesAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_FirstCompleted") ||
               IsInvoking("AnimationAchievement_PerfectCompleted") ||
               IsInvoking("AnimationAchievement_MoveTimes") ||
               IsInvoking("AnimationAchievement_WasteStep") ||
               IsInvoking("AnimationAchievement_WasteTime"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }            
            CancelInvoke("AnimationAchievement_UnlockTimes");
        }
    }
    /// <summary>
    /// Counts up to wasteStepAnimationValue, the goal stored by Achievement_Init, instead of a
    /// PlayerData field, because that goal includes the current level's steps beyond BestStep.
    /// </summary>
    void AnimationAchievement_WasteStep()
    {
        AnimationAchievement(Achievement_WasteStep, wasteStepAnimationCounter, PlayerData.Instance.WasteStepTarget);

        if(wasteStepAnimationCounter < wasteStepAnimationValue)
            wasteStepAnimationCounter++;
        else
        {
            wasteStepAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_FirstCompleted") ||
               IsInvoking("AnimationAchievement_PerfectCompleted") ||
               IsInvoking("AnimationAchievement_MoveTimes") ||
               IsInvoking("AnimationAchievement_UnlockTimes") ||
               IsInvoking("AnimationAchievement_WasteTime"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }            
            CancelInvoke("AnimationAchievement_WasteStep");
        }
    }
    /// <summary>
    /// Counts only whole days of PlayerData.WasteTime. A total under one day draws 0 on the first
    /// tick and ends there.
    /// </summary>
    void AnimationAchievement_WasteTime()
    {
        AnimationAchievement(Achievement_WasteTime, wasteTimeAnimationCounter, PlayerData.Instance.WasteTimeTarget);

        if(wasteTimeAnimationCounter < PlayerData.Instance.WasteTime.Days)
            wasteTimeAnimationCounter += 1;
        else
        {
            wasteTimeAnimationCounter = 0;
            if(IsInvoking("AnimationAchievement_FirstCompleted") ||
               IsInvoking("AnimationAchievement_PerfectCompleted") ||
               IsInvoking("AnimationAchievement_MoveTimes") ||
               IsInvoking("AnimationAchievement_UnlockTimes") ||
               IsInvoking("AnimationAchievement_WasteStep"))
            {
                
            }
            else
            {
                Audio_Counter.Stop();
            }    
            CancelInvoke("AnimationAchievement_WasteTime");
        }
    }

    /// <summary>
    /// Opens the countdown dialog and starts one PrepareCountDown per second. The IsInvoking check
    /// stops a second call from doubling the rate.
    /// </summary>
    public void ShowCountDownPanel()
    {
        if(PrepareCountDownNumber <= 0)
            return;

        ShowPanel(PanelCountDown);

        if(!IsInvoking("PrepareCountDown"))
            InvokeRepeating("PrepareCountDown", 0, 1.0f);
    }
    /// <summary>
    /// Scores the finished level. A step count at or under BestStep is Perfect and adds to
    /// PrefectCompleted; anything above it is Good. FirstCompleted rises in both cases. For
    /// example, with BestStep 7, finishing in 7 steps is Perfect and in 9 steps is Good.
    /// </summary>
    public void ShowCompletedDialogPanel()
    {
        ShowPanel(PanelCompletedDialog);

        string congratulationsType = string.Empty;

        if(PlayerData.Instance.CurrentLevelData.ElapsedStep <= PlayerData.Instance.BestStep)
        {
            congratulationsType = "Perfect";
            PlayerData.Instance.PrefectCompleted += 1;
        }
        else
        {
            congratulationsType = "Good";
        }

        PlayerData.Instance.FirstCompleted += 1;

        // The title sprite path is built from the result and the language, for example ending in
        // _Perfect_Eng.
        TitleCompletedDialog            = PanelContainer.transform.Find("CompletedDialog/Title_CompletedDialog").GetComponent<Image>();
        TitleCompletedDialog.sprite     = Resources.Load("Texture/UI/UI_CompletedDialog_Title_" + congratulationsType + "_" + LanguageType, typeof(Sprite)) as Sprite;
        TitleCompletedDialog.SetNativeSize();

        // Restarts the step count-up from 0 with the shared counter sound. Its first tick runs
        // right away because the delay is 0, so StepCounter is assigned first.
        animationElapsedStep = 0;
        Audio_Counter.volume = PlayerData.Instance.SoundVolume;
        Audio_Counter.Play();

        StepCounter     = PanelContainer.transform.Find("CompletedDialog/StepCounter").gameObject;
        InvokeRepeating("AnimationCounterCompletedData", 0, 0.005f);
    }
    /// <summary>
    /// Shows the out-of-energy dialog with its title sprite in the current language. ShowPanel
    /// stops the time bar while the dialog is open.
    /// </summary>
    public void ShowAccidentPanel()
    {
        ShowPanel(PanelAccident);
        TitleAccident           = PanelContainer.transform.Find("Accident/Title_Accident").GetComponent<Image>();
        TitleAccident.sprite    = Resources.Load("Texture/UI/UI_TipDialog_OutOfEnergy_" + LanguageType, typeof(Sprite)) as Sprite;
        TitleAccident.SetNativeSize();      
    }
    /// <summary>
    /// Shows the number and then decrements it. Starting from 3, the ticks show 3, 2 and 1 with the
    /// tick sound, then 0. On that fourth tick the number reaches -1: the timer stops, Main's time
    /// bar starts, the panel closes through Event_OnClick_Cancel and the end sound plays.
    /// </summary>
    public void PrepareCountDown()
    {
        Text text = PanelCountDown.transform.Find("Title").GetComponent<Text>();
        text.text = PrepareCountDownNumber.ToString();

        PrepareCountDownNumber--;

        if(PrepareCountDownNumber <= -1)
        {
            CancelInvoke("PrepareCountDown");
            MainScript.StartTimeBarUpdate();
            Event_OnClick_Cancel();
            Audio_CounterDownOver.volume = PlayerData.Instance.SoundVolume;
            Audio_CounterDownOver.Play();
        }
        else
        {
            Audio_CounterDown.volume = PlayerData.Instance.SoundVolume;
            Audio_CounterDown.Play();            
        }
    }
    /// <summary>
    /// Writes "value / best" and sets the star fill to 1 - (value - best) / best. For example,
    /// value 9 with best 6 gives 0.5. At or below best the result is 1 or more, which Image clamps
    /// to a full star, and a best of 0 does not throw because the division is in float.
    /// </summary>
    void CounterCompletedData(Transform theCounter, int counterValue, int bestValue)
    {
        Text  counterText       = theCounter.Find("Counter").GetComponent<Text>();
        Image counterStarFill   = theCounter.Find("StarFill").GetComponent<Image>();

        counterText.text = counterValue.ToString() + " / " + bestValue.ToString();
        counterStarFill.fillAmount = 1.0f - ((float)(counterValue - bestValue) / bestValue);
    }
    /// <summary>
    /// One 0.005-second tick of the completed-dialog step count-up. Both dialog buttons are
    /// disabled on each tick so neither can be pressed mid-count. The else branch clamps the
    /// counter to ElapsedStep so the final frame shows the real count. It then re-enables the
    /// buttons, has PlayerData process and save the results once, and cancels the timer.
    /// </summary>
    void AnimationCounterCompletedData()
    {

        PanelContainer.transform.Find("CompletedDialog/ReChallengeBtn").GetComponent<Button>().interactable = false;
        PanelContainer.transform.Find("CompletedDialog/NextChallengeBtn").GetComponent<Button>().interactable = false;

        if(animationElapsedStep <= PlayerData.Instance.CurrentLevelData.ElapsedStep)
            animationElapsedStep++;
        else
        {
            animationElapsedStep = PlayerData.Instance.CurrentLevelData.ElapsedStep;
            Audio_Counter.Stop();
        
            PanelContainer.transform.Find("CompletedDialog/ReChallengeBtn").GetComponent<Button>().interactable = true;
            PanelContainer.transform.Find("CompletedDialog/NextChallengeBtn").GetComponent<Button>().interactable = true;
            PlayerData.Instance.ProcessMiscData(true);
            PlayerData.Instance.SaveData();
            CancelInvoke("AnimationCounterCompletedData");
        }

        Text  counterText       = StepCounter.transform.Find("Counter").GetComponent<Text>();
        Image counterStarFill   = StepCounter.transform.Find("StarFill").GetComponent<Image>();

        counterText.text = animationElapsedStep.ToString() + " / " + PlayerData.Instance.BestStep.ToString();

        // Two fill rules apply. Over par, the star starts full or above and shrinks as the count
        // passes BestStep: BestStep 7 with 10 steps ends at 1 - 3/7, about 0.57. At or under par,
        // it grows with the count: 7 of 7 ends full and 5 of 7 at about 0.71.
        if(((float)PlayerData.Instance.CurrentLevelData.ElapsedStep / (float)PlayerData.Instance.BestStep) > 1.0f)
            counterStarFill.fillAmount = 1.0f - ((float)(animationElapsedStep - PlayerData.Instance.BestStep) / (float)PlayerData.Instance.BestStep);
        else
            counterStarFill.fillAmount = (float)animationElapsedStep / (float)PlayerData.Instance.BestStep;
    }

    /// <summary>
    /// Works only in the Main scene. It closes any panel, has MainScript run InitHanoi and restart
    /// the time bar, calls UnlockDisk(false), and then scales the camera's upper limit with the
    /// level. The shown callers set ContinueGame to false just before this call and back to true
    /// right after it.
    /// </summary>
    public void ReInit()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        if(currentScene.name != "Main")
            return;

        HidePanel();
        
        MainScript.InitHanoi();
        MainScript.StartTimeBarUpdate();

        MainScript.UnlockDisk(false);

        // MaxY is OriginalMaxY × CurrentLevel / 32, never below 15. With OriginalMaxY 40, level 8
        // gives 10, which is raised to 15, and level 16 gives 20. The float cast keeps levels
        // under 32 from truncating to 0.
        float  maxY                     = CameraControlScript.OriginalMaxY * ((float)PlayerData.Instance.CurrentLevel / 32);
        if(maxY < 15)
            maxY = 15;
        
        CameraControlScript.MaxY = maxY;
    }

    /// <summary>
    /// Loads one Options row title from ItemTitle/Title_&lt;type&gt; in the current LanguageType.
    /// It runs only when the panel opens, so a language change shows in the titles the next time
    /// the panel is opened.
    /// </summary>
    void OptionPanelTitleProcess(string type)
    {
        Image titleImage        = PanelOptions.transform.Find("ItemTitle/Title_" + type).GetComponent<Image>();
        titleImage.sprite       = Resources.Load("Texture/UI/UI_Options_Title_" + LanguageType + "_" + type, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
    }

    /// <summary>
    /// Keeps the static Main.RollLocked and the Roll button sprite in step. The button's Image is
    /// looked up again on every call.
    /// </summary>
    public void SetRollLocked(bool locked)
    {
        string loadPath = string.Empty;

        if(locked)
        {
            loadPath = "Texture/UI/UI_Btn_RollLocked";
            Main.RollLocked = true;
        }
        else
        {
            loadPath = "Texture/UI/UI_Btn_Roll";
            Main.RollLocked = false;
        }

        BtnRoll = ButtonContainer.transform.Find("Roll/Button").GetComponent<Image>();
        BtnRoll.sprite = Resources.Load(loadPath, typeof(Sprite)) as Sprite;
        BtnRoll.SetNativeSize();
    }

    /// <summary>
    /// Audio_Warning is assigned only in the Main scene, so this and StopWarning must be called
    /// there.
    /// </summary>
    public void PlayWarning()
    {
        Audio_Warning.volume = PlayerData.Instance.SoundVolume;
        Audio_Warning.Play();
    }

    public void StopWarning()
    {
        if(Audio_Warning.isPlaying)
            Audio_Warning.Stop();
    }

    /// <summary>
    /// Opens one panel. It raises Main.PanelIsVisible and plays the show sound, except for the
    /// countdown, which has its own tick sounds. It turns on the container and the panel, records
    /// the panel as CurrentVisablePanel and stops Main's time bar. It does not hide the panel
    /// already open, so the back-to-menu and reset prompts call HidePanel first.
    /// </summary>
    void ShowPanel(GameObject thePanel)
    {
        Main.PanelIsVisible = true;

        if(thePanel != PanelCountDown)
        {
            Audio_ShowPanel.volume = PlayerData.Instance.SoundVolume;
            Audio_ShowPanel.enabled = true;
            Audio_ShowPanel.Play();
        }

        PanelContainer.SetActive(true);
        CurrentVisablePanel = thePanel;
        CurrentVisablePanel.SetActive(true);
        MainScript.StopTimeBarUpdate();
    }
    /// <summary>
    /// On the normal path it keeps the open panel in PreviousPanel, hides that panel and the whole
    /// container, clears Main.PanelIsVisible and CameraControl.inPress, and restarts the time bar.
    /// </summary>
    void HidePanel(bool isCancel=false)
    {
        // This is the cancel path. The BackToMenu prompt may have been opened while the Accident
        // dialog was up; Event_OnClick_ShowBackMainMenu hides Accident first and so stores it in
        // PreviousPanel. Cancelling then puts the Accident dialog back instead of resuming play.
        // The time bar is restarted after ShowPanel stopped it.
        if( isCancel &&
            PreviousPanel &&
            PreviousPanel == PanelAccident &&
            CurrentVisablePanel == PanelBackToMenu)
        {
            CurrentVisablePanel.SetActive(false);
            ShowPanel(PreviousPanel);
            BackMainMenuing = false;
            MainScript.StartTimeBarUpdate();
            return;
        }

        if(CurrentVisablePanel)
        {
            PreviousPanel = CurrentVisablePanel;            
            CurrentVisablePanel.SetActive(false);
        }
        PanelContainer.SetActive(false);
        Main.PanelIsVisible = false;
        CameraControl.inPress = false;
        MainScript.StartTimeBarUpdate();
    }

    /// <summary>
    /// Sets optionsLanguage back to the saved language. It reloads the start-menu button sprites
    /// only when that language differs from originalOptionsLanguage and the Start scene is loaded.
    /// At startup originalOptionsLanguage still holds its default 0, so a saved 0 keeps the scene's
    /// own sprites and a saved 1 loads the Chs set. After Options Ok it holds the language the
    /// panel opened with.
    /// </summary>
    public void InitMainMenu()
    {
        optionsLanguage = PlayerData.Instance.Language;

        if(originalOptionsLanguage != optionsLanguage)
        {
            if(SceneManager.GetSceneByName("Start").isLoaded)
            {
                InitMainMenuBtn("Start", LanguageType);
                InitMainMenuBtn("Continue", LanguageType);
                InitMainMenuBtn("Achievement", LanguageType);
                InitMainMenuBtn("Ranking", LanguageType);
                InitMainMenuBtn("Options", LanguageType);
                InitMainMenuBtn("Exit", LanguageType);
            }        
        }
    }

    /// <summary>
    /// Finds the button under this component's own transform, not the cached ButtonContainer, so
    /// ButtonContainer must be a direct child of the object that carries this component.
    /// </summary>
    void InitMainMenuBtn(string btnType, string languageType)
    {
        string path = "Texture/UI/UI_MainMenu_" + languageType + "_" + btnType;
        Image image = transform.Find("ButtonContainer/" + btnType).GetComponent<Image>();
        image.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        image.SetNativeSize();
    }

    #region Options Event
    /// <summary>
    /// Copies PlayerData into the candidate and original fields, caches the widgets, and sets the
    /// lock marks, bars and labels before opening the panel. The level lock shows above
    /// UnlockedLevel. The difficulty lock shows when difficulty 1 is picked on a level at or above
    /// UnlockedLevel. With UnlockedLevel 5 and difficulty 1, level 6 shows both locks, level 5 only
    /// the difficulty lock, and level 4 neither.
    /// </summary>
    public void Event_OnClick_ShowOptions()
    {
        languageTypeArray   = Enum.GetValues(typeof(PlayerData.LanguageType));
        difficultyTypeArray = Enum.GetValues(typeof(PlayerData.DifficultyType));

        SoundVolumeImage        = PanelContainer.transform.Find("Options/ItemSound/SoundVolume").GetComponent<Image>();
        MusicVolumeImage        = PanelContainer.transform.Find("Options/ItemMusic/MusicVolume").GetComponent<Image>();
        LanguageTypeImage       = PanelContainer.transform.Find("Options/ItemLanguage/LanguageType").GetComponent<Image>();
        DifficultyTypeImage     = PanelContainer.transform.Find("Options/ItemDifficulty/DifficultyType").GetComponent<Image>();
        LevelText               = PanelContainer.transform.Find("Options/ItemLevel/LevelNumber").GetComponent<Text>();
        DifficultyLockedImage   = PanelContainer.transform.Find("Options/ItemDifficulty/DifficultyLocked").GetComponent<Image>();
        LevelLockedImage        = PanelContainer.transform.Find("Options/ItemLevel/LevelLocked").GetComponent<Image>();
        
        optionsSoundVolume      = PlayerData.Instance.SoundVolume;
        optionsMusicVolume      = PlayerData.Instance.MusicVolume;
        optionsLevel            = PlayerData.Instance.CurrentLevel;
        optionsLanguage         = PlayerData.Instance.Language;
        optionsDifficulty       = PlayerData.Instance.Difficulty;
        originalOptionsLevel    = optionsLevel;
        originalOptionsLanguage = optionsLanguage;
        originalOptionsDifficulty = optionsDifficulty;

        LevelLockedImage.gameObject.SetActive(PlayerData.Instance.CurrentLevel > PlayerData.Instance.UnlockedLevel ? true : false);
        DifficultyLockedImage.gameObject.SetActive(((PlayerData.Instance.CurrentLevel > PlayerData.Instance.UnlockedLevel - 1) && (optionsDifficulty == 1)) ? true : false);
        SoundVolumeImage.fillAmount = optionsSoundVolume;
        MusicVolumeImage.fillAmount = optionsMusicVolume;
        LevelText.text = PlayerData.Instance.CurrentLevel.ToString();



        LoadLanguageType(optionsLanguage);
        LoadDifficultyType(optionsDifficulty);
        OptionPanelTitleProcess("Sound");
        OptionPanelTitleProcess("Music");
        OptionPanelTitleProcess("Level");
        OptionPanelTitleProcess("Language");
        OptionPanelTitleProcess("Difficulty");
        

        ShowPanel(PanelOptions);
    }
    /// <summary>
    /// Changes the bar first and reads the clamped value back, so optionsSoundVolume stays in 0..1.
    /// The click plays at the new volume as a preview.
    /// </summary>
    public void Event_OnClick_SoundVolume(float value)
    {
        SoundVolumeImage.fillAmount += value;
        optionsSoundVolume = SoundVolumeImage.fillAmount;

        Audio_ButtonClick.volume = optionsSoundVolume;
        Audio_ButtonClick.Play();
    }

    /// <summary>
    /// Works like the sound arrows, but the click preview plays at the candidate music volume.
    /// </summary>
    public void Event_OnClick_MusicVolume(float value)
    {
        MusicVolumeImage.fillAmount += value;
        optionsMusicVolume = MusicVolumeImage.fillAmount;

        Audio_ButtonClick.volume = optionsMusicVolume;
        Audio_ButtonClick.Play();
    }

    /// <summary>
    /// Steps through the language enum with wrap-around: with N values, left from 0 gives N-1 and
    /// right from N-1 gives 0. Only the candidate changes. The picker sprite updates, and later
    /// sprite loads follow the new value through LanguageType.
    /// </summary>
    public void Event_OnClick_Language(int value)
    {
        int index = optionsLanguage;
        index += value;
        if(index < 0)
            index = languageTypeArray.Length - 1;
        else if(index > languageTypeArray.Length - 1)
            index = 0;

        optionsLanguage = index;

        

        LoadLanguageType(index);
        Audio_ButtonClick.volume = optionsSoundVolume;
        Audio_ButtonClick.Play();
    }
    /// <summary>
    /// Reads the current level from the label text rather than from optionsLevel. It clamps to
    /// PlayerData.MinLevel..MaxLevel, so the arrows stop at the ends instead of wrapping. Locked
    /// levels can still be picked and their lock marks show, but Ok does not apply them.
    /// </summary>
    public void Event_OnClick_Level(int value)
    {
        int index = int.Parse(LevelText.text) + value;

        if(index < PlayerData.MinLevel)
            index = PlayerData.MinLevel;
        if(index > PlayerData.MaxLevel)
            index = PlayerData.MaxLevel;



        LevelLockedImage.gameObject.SetActive(index > PlayerData.Instance.UnlockedLevel ? true : false);
        DifficultyLockedImage.gameObject.SetActive(((index > PlayerData.Instance.UnlockedLevel - 1) && (optionsDifficulty == 1)) ? true : false);
        
        LevelText.text = index.ToString();

        optionsLevel = index;

        Audio_ButtonClick.volume = optionsSoundVolume;
        Audio_ButtonClick.Play();
    }
    /// <summary>
    /// Uses the same wrap-around as the language picker. The difficulty lock is recomputed from the
    /// level label, because a change of difficulty alone can show or hide it.
    /// </summary>
    public void Event_OnClick_Difficulty(int value)
    {
        int index = optionsDifficulty;
        index += value;
        if(index < 0)
            index = difficultyTypeArray.Length - 1;
        else if(index > difficultyTypeArray.Length - 1)
            index = 0;

        optionsDifficulty = index;

        LoadDifficultyType(index);
        Audio_ButtonClick.volume = optionsSoundVolume;
        Audio_ButtonClick.Play();

        int level = int.Parse(LevelText.text);
        DifficultyLockedImage.gameObject.SetActive(((level > PlayerData.Instance.UnlockedLevel - 1) && (optionsDifficulty == 1)) ? true : false);
    }

    /// <summary>
    /// The prefix letter follows the saved language, not the candidate, so the picker sprite stays
    /// in the language in use while showing the picked one. Value 0 is English and 1 is Chinese.
    /// </summary>
    void LoadLanguageType(int value)
    {
        string path         = string.Empty;
        string SC           = string.Empty;
        string languageType = string.Empty;

        switch(PlayerData.Instance.Language)
        {
            case 0 : SC = "E"; break;
            case 1 : SC = "C"; break;
        }

        switch(value)
        {
            case 0 : languageType = "English"; break;
            case 1 : languageType = "Chinese"; break;
        }

        path = "Texture/UI/UI_Options_Language_" + SC + "_" + languageType;
        LanguageTypeImage.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        LanguageTypeImage.SetNativeSize();
    }

    /// <summary>
    /// Uses the same scheme as LoadLanguageType: the prefix comes from the saved language, and
    /// value 0 is Normal while 1 is Hard.
    /// </summary>
    void LoadDifficultyType(int value)
    {
        string path         = string.Empty;
        string SC           = string.Empty;
        string difficultyType = string.Empty;

        switch(PlayerData.Instance.Language)
        {
            case 0 : SC = "E"; break;
            case 1 : SC = "C"; break;
        }

        switch(value)
        {
            case 0 : difficultyType = "Normal"; break;
            case 1 : difficultyType = "Hard"; break;
        }

        path = "Texture/UI/UI_Options_Difficulty_" + SC + "_" + difficultyType;
        DifficultyTypeImage.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        DifficultyTypeImage.SetNativeSize();
    }

    /// <summary>
    /// Moves the level's unsaved step, unlock and time counters into the lifetime totals before
    /// showing them. UnSavedReset then clears them, so opening the panel again does not add them
    /// twice.
    /// </summary>
    public void Event_OnClick_ShowAchievement()
    {
        PlayerData.Instance.MoveTimes += PlayerData.Instance.CurrentLevelData.UnSavedElapsedStep;
        PlayerData.Instance.UnlockTimes += PlayerData.Instance.CurrentLevelData.UnSavedUnlockTimes;

        // Counts the steps beyond BestStep on the current level, never below 0. They are added to
        // the shown WasteStep but not written back. For example, 12 steps with BestStep 7 and a
        // stored WasteStep of 20 shows 25.
        int waste = PlayerData.Instance.CurrentLevelData.ElapsedStep - PlayerData.Instance.BestStep;
        if(waste < 0) waste = 0;

        PlayerData.Instance.WasteTime = PlayerData.Instance.WasteTime.SumTime(PlayerData.Instance.WasteTime, PlayerData.Instance.CurrentLevelData.UnSavedElapsedTime);

        PlayerData.Instance.CurrentLevelData.UnSavedReset();

        Achievement_FirstCompleted      = PanelAchievement.transform.Find("FirstCompleted").gameObject;
        Achievement_PerfectCompleted    = PanelAchievement.transform.Find("PerfectCompleted").gameObject;
        Achievement_MoveTimes           = PanelAchievement.transform.Find("MoveTimes").gameObject;
        Achievement_UnlockTimes         = PanelAchievement.transform.Find("UnlockTimes").gameObject;
        Achievement_WasteStep           = PanelAchievement.transform.Find("WasteStep").gameObject;
        Achievement_WasteTime           = PanelAchievement.transform.Find("WasteTime").gameObject;

        Achievement_Init(Achievement_FirstCompleted, "FirstCompleted", LanguageType, PlayerData.Instance.FirstCompleted, PlayerData.Instance.FirstCompletedTarget);
        Achievement_Init(Achievement_PerfectCompleted, "PerfectCompleted", LanguageType, PlayerData.Instance.PrefectCompleted, PlayerData.Instance.PrefectCompletedTarget);
        Achievement_Init(Achievement_MoveTimes, "MoveTimes", LanguageType, PlayerData.Instance.MoveTimes, PlayerData.Instance.MoveTimesTarget);
        Achievement_Init(Achievement_UnlockTimes, "UnlockTimes", LanguageType, PlayerData.Instance.UnlockTimes, PlayerData.Instance.UnlockTimesTarget);
        Achievement_Init(Achievement_WasteStep, "WasteStep", LanguageType, PlayerData.Instance.WasteStep + waste, PlayerData.Instance.WasteStepTarget);
        // WasteTime shows whole days of the stored total summed with the level's ElapsedTime; this
        // sum is for display only and is not stored.
        Achievement_Init(Achievement_WasteTime, "WasteTime", LanguageType, PlayerData.Instance.WasteTime.SumTime(PlayerData.Instance.WasteTime, PlayerData.Instance.CurrentLevelData.ElapsedTime).Days, PlayerData.Instance.WasteTimeTarget);

        ShowPanel(PanelAchievement);
    }

    /// <summary>
    /// Flips Main.RollLocked, lets SetRollLocked show the new state, and then closes any open panel
    /// through the cancel path.
    /// </summary>
    public void Event_OnClick_Roll()
    {
        if(!Main.RollLocked)
            Main.RollLocked = true;
        else
            Main.RollLocked = false;
        
        SetRollLocked(Main.RollLocked);
        Event_OnClick_Cancel();
    }
    /// <summary>
    /// The title sprite is reloaded in the current language each time the panel opens. Ranking and
    /// the exit confirmation work the same way.
    /// </summary>
    public void Event_OnClick_ShowCnmb()
    {
        Image titleImage    = PanelCnmb.transform.Find("Title").GetComponent<Image>();
        titleImage.sprite   = Resources.Load("Texture/UI/UI_Panel_Cnmb_Info_" + LanguageType, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
        ShowPanel(PanelCnmb);
    }

    public void Event_OnClick_Donate()
    {
        ShowPanel(PanelDonate);
    }
    public void Event_OnClick_Ranking()
    {

        Image titleImage    = PanelRanking.transform.Find("Title").GetComponent<Image>();
        titleImage.sprite   = Resources.Load("Texture/UI/UI_Panel_RankingNotice_" + LanguageType, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
        ShowPanel(PanelRanking);     
    }

	/// <summary>
	/// If a saved game can be continued, it first asks for confirmation through the NewGame panel.
	/// Otherwise it loads Main right away without changing ContinueGame.
	/// </summary>
	public void Event_OnClick_StartGame()
    {
        if(PlayerData.Instance.ContinueGame)
        {
            Image titleImage    = PanelNewGame.transform.Find("Title").GetComponent<Image>();
            titleImage.sprite   = Resources.Load("Texture/UI/UI_QuestionDialog_Title_NewGame_" + LanguageType, typeof(Sprite)) as Sprite;
            titleImage.SetNativeSize();
            ShowPanel(PanelNewGame);
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
    }
    /// <summary>
    /// Marks the saved game to be continued before Main loads.
    /// </summary>
    public void Event_OnClick_Continue()
    {
        PlayerData.Instance.ContinueGame = true;
        SceneManager.LoadScene("Main");
    }

    public void Event_OnClick_ShowExitConfirm()
    {
        Image titleImage    = PanelExitGame.transform.Find("Title").GetComponent<Image>();
        titleImage.sprite   = Resources.Load("Texture/UI/UI_QuestionDialog_Title_ExitGame_" + LanguageType, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
        ShowPanel(PanelExitGame);
    }
    /// <summary>
    /// Hides whatever panel is open first, which stores it in PreviousPanel. That lets Cancel on
    /// BackToMenu return to an Accident dialog that was showing.
    /// </summary>
    public void Event_OnClick_ShowBackMainMenu()
    {
        HidePanel();
        Image titleImage    = PanelBackToMenu.transform.Find("Title_BackToMenu").GetComponent<Image>();
        titleImage.sprite   = Resources.Load("Texture/UI/UI_QuestionDialog_Title_BackToMenu_" + LanguageType, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
        ShowPanel(PanelBackToMenu);        
    }

    /// <summary>
    /// Uses the same hide-then-show step. HidePanel's special return applies only to BackToMenu, so
    /// cancelling this prompt simply resumes play.
    /// </summary>
    public void Event_OnClick_ShowResetGame()
    {
        HidePanel();
        Image titleImage    = PanelResetGame.transform.Find("Title_ResetGame").GetComponent<Image>();
        titleImage.sprite   = Resources.Load("Texture/UI/UI_QuestionDialog_Title_ResetGame_" + LanguageType, typeof(Sprite)) as Sprite;
        titleImage.SetNativeSize();
        ShowPanel(PanelResetGame);        
    }

    /// <summary>
    /// isCancel defaults to true, so the panels' cancel and info buttons get HidePanel's Accident
    /// return. Options Ok passes false.
    /// </summary>
    public void Event_OnClick_Cancel(bool isCancel = true)
    {
        HidePanel(isCancel);
    }

    /// <summary>
    /// The volumes and language are saved as chosen. The level is applied only if it is unlocked,
    /// and in Main it also becomes TheLastLevel. The difficulty is kept only for a level below
    /// UnlockedLevel and is otherwise reset to 0.
    /// </summary>
    public void Event_OnClick_Options_Ok()
    {
        PlayerData.Instance.SoundVolume = optionsSoundVolume;
        PlayerData.Instance.MusicVolume = optionsMusicVolume;
        PlayerData.Instance.Language    = optionsLanguage;

        if(optionsLevel <= PlayerData.Instance.UnlockedLevel)
        {
            PlayerData.Instance.CurrentLevel = optionsLevel;
            if(SceneManager.GetActiveScene().name == "Main")
                PlayerData.Instance.TheLastLevel = optionsLevel;
        }

        if(optionsLevel <= PlayerData.Instance.UnlockedLevel - 1)
            PlayerData.Instance.Difficulty = optionsDifficulty;
        else
            PlayerData.Instance.Difficulty = 0;

        PlayerData.Instance.SaveData();

        // The level is rebuilt only when an accepted change touched the level or the difficulty.
        // With UnlockedLevel 5, moving from 3 to 4 rebuilds, while picking 7 does not. Outside
        // Main, ReInit returns at once. InitMainMenu then refreshes the start-menu sprites if the
        // language changed, and the panel closes without the Accident return.
        if( (originalOptionsLevel != optionsLevel && optionsLevel <= PlayerData.Instance.UnlockedLevel) || (originalOptionsDifficulty != optionsDifficulty && optionsLevel <= PlayerData.Instance.UnlockedLevel - 1))
        {
            PlayerData.Instance.ContinueGame = false;
            ReInit();
            PlayerData.Instance.ContinueGame = true;
        }

        InitMainMenu();
        Event_OnClick_Cancel(false);
    }
    /// <summary>
    /// Saves the board in progress before leaving. MainScript.PopbackTheDisk runs first, then the
    /// three stacks and the lock stack are saved, TheLastLevel is set, misc data is processed and
    /// PlayerData is saved. The panel then closes without the Accident return and the Start scene
    /// loads.
    /// </summary>
    public void Event_OnClick_BackMainMenu_Ok()
    {
        MainScript.PopbackTheDisk();

            PlayerData.Instance.CurrentLevelData.StackA.SaveStackData();
            PlayerData.Instance.CurrentLevelData.StackB.SaveStackData();
            PlayerData.Instance.CurrentLevelData.StackC.SaveStackData();
            PlayerData.Instance.CurrentLevelData.SaveLockStackData();
        
        PlayerData.Instance.TheLastLevel = PlayerData.Instance.CurrentLevel;
        PlayerData.Instance.ProcessMiscData(false);
        PlayerData.Instance.SaveData();

        BackMainMenuing = true;
        HidePanel(false);
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// Restarts the same level, with ContinueGame false only around ReInit.
    /// </summary>
    public void Event_OnClick_ResetGame_Ok()
    {
        PlayerData.Instance.ContinueGame = false;
        ReInit();
        HidePanel(false);
        PlayerData.Instance.ContinueGame = true;
    }
    /// <summary>
    /// Discards the saved game by loading Main with ContinueGame false.
    /// </summary>
    public void Event_OnClick_NewGame_Ok()
    {
        HidePanel(false);
        PlayerData.Instance.ContinueGame = false;
        SceneManager.LoadScene("Main");
    }

    public void Event_OnClick_ExitGame_Ok()
    {
        Application.Quit();
    }

    /// <summary>
    /// Raises CurrentLevel by one and rebuilds, so ReInit also raises the camera limit for the new
    /// level.
    /// </summary>
    public void Event_OnClick_NextChallenge()
    {
        PlayerData.Instance.CurrentLevel += 1;
        PlayerData.Instance.ContinueGame = false;
        ReInit();
        PlayerData.Instance.ContinueGame = true;
    }

    /// <summary>
    /// Rebuilds the same level in the same way as the reset confirmation.
    /// </summary>
    public void Event_OnClick_ReChallenge()
    {
        PlayerData.Instance.ContinueGame = false;
        ReInit();
        PlayerData.Instance.ContinueGame = true;
    }
    #endregion






    #endregion
}
