/*
 * Keeps player settings, progress and lifetime achievement totals in Unity PlayerPrefs behind one
 * lazily created shared instance. Each property getter rereads its PlayerPrefs key and caches the
 * result in a backing field. Each setter writes the key at once, but only SaveData calls
 * PlayerPrefs.Save. Per-level LevelData objects live in an in-memory dictionary keyed by
 * CurrentLevel. ProcessMiscData folds a level's unsaved counters into the lifetime totals, and
 * achievement targets are picked from ascending threshold arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData
{
	/// <summary>
	/// Created on first access and shared from then on.
	/// </summary>
	public static PlayerData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new PlayerData();
			}
			return instance;
		}
	}
	private static PlayerData instance = null;


	/// <summary>
	/// Enum member names double as PlayerPrefs keys through ToString, so renaming a member leaves
	/// its saved value under the old key.
	/// </summary>
	public enum OptionsKey
	{
		SoundVolume,
		MusicVolume,
		CurrentLevel,
		TheLastLevel,
		Language,
		Difficulty,
	}

	/// <summary>
	/// These names also serve as suffixes for per-level keys built by GetDataKey.
	/// </summary>
	public enum InfoBarKey
	{
		UnlockLevel,
		ElapsedTime,
		ElapsedStep,
		UnSavedElapsedStep,
		UnlockTimes,
		UnSavedUnlockTimes,
		CurrentEnergy,
		CompletedDisk,
		ForzenBall,
		RecoverBall,
	}

	public enum AchievementKey
	{
		FirstCompleted,
		PrefectCompleted,
		MoveTimes,
		UnlockTimes,
		WasteStep,
		WasteTime,
	}

	public enum MiscKey
	{
		ContinueGame,
		LockedStack,
		UnlockStack,
		DiskLocked,
	}
	
	/// <summary>
	/// Looks up the entry for the level stored in PlayerPrefs, creating an empty LevelData the
	/// first time that level is asked for. Changing CurrentLevel therefore switches which entry
	/// comes back.
	/// </summary>
	public LevelData CurrentLevelData
	{
		get
		{
			if( levelData.ContainsKey( CurrentLevel ) ) { }
			else
			{ levelData.Add( CurrentLevel, new LevelData() ); }
			return levelData[ CurrentLevel ];
		}
	}
	
	public int UnlockedLevel
	{
		get
		{
			// Each read goes back to PlayerPrefs and defaults to MinLevel, 3, so the field is only
			// a cache.
			unlockLevel = UnityEngine.PlayerPrefs.GetInt( InfoBarKey.UnlockLevel.ToString(), MinLevel );
			return unlockLevel;
		}
		set
		{
			unlockLevel = value;
			// Clamps to MinLevel..MaxLevel before storing, so 70 is saved as 64 and 0 as 3.
			if( unlockLevel < MinLevel )
			{ unlockLevel = MinLevel; }
			if( unlockLevel > MaxLevel )
			{ unlockLevel = MaxLevel; }
			UnityEngine.PlayerPrefs.SetInt( InfoBarKey.UnlockLevel.ToString(), unlockLevel );
		}
	}
	private int unlockLevel;

	public float SoundVolume
	{
		get
		{
			// Defaults to 0.8 until a volume has been stored.
			soundVolume = UnityEngine.PlayerPrefs.GetFloat( OptionsKey.SoundVolume.ToString(), 0.8f );
			return soundVolume;
		}
		set
		{
			soundVolume = value;
			UnityEngine.PlayerPrefs.SetFloat( OptionsKey.SoundVolume.ToString(), soundVolume );
		}
	}
	private float soundVolume;
	
	public float MusicVolume
	{
		get
		{
			musicVolume = UnityEngine.PlayerPrefs.GetFloat( OptionsKey.MusicVolume.ToString(), 0.8f );
			return musicVolume;
		}
		set
		{
			musicVolume = value;
			UnityEngine.PlayerPrefs.SetFloat( OptionsKey.MusicVolume.ToString(), musicVolume );
		}
	}
	private float musicVolume;
	
	public int CurrentLevel
	{
		get
		{
			currentLevel = UnityEngine.PlayerPrefs.GetInt( OptionsKey.CurrentLevel.ToString(), MinLevel );
			return currentLevel;
		}
		set
		{
			currentLevel = value;
			UnityEngine.PlayerPrefs.SetInt( OptionsKey.CurrentLevel.ToString(), currentLevel );
		}
	}
	private int currentLevel;
	
	public int TheLastLevel
	{
		get
		{
			theLastLevel = UnityEngine.PlayerPrefs.GetInt( OptionsKey.TheLastLevel.ToString(), MinLevel );
			return theLastLevel;
		}
		set
		{
			theLastLevel = value;
			UnityEngine.PlayerPrefs.SetInt( OptionsKey.TheLastLevel.ToString(), theLastLevel );
		}
	}
	private int theLastLevel;
	
	public enum LanguageType
	{
		English,
		Chinese,
	}
	
	/// <summary>
	/// Stored as the int value of LanguageType, defaulting to English (0).
	/// </summary>
	public int Language
	{
		get
		{
			language = UnityEngine.PlayerPrefs.GetInt( OptionsKey.Language.ToString(), (int)LanguageType.English );
			return language;
		}
		set
		{
			language = value;
			UnityEngine.PlayerPrefs.SetInt( OptionsKey.Language.ToString(), language );
		}
	}
	private int language;
	
	public enum DifficultyType
	{
		Normal,
		Hard,
	}
	
	/// <summary>
	/// Stored as the int value of DifficultyType, defaulting to Normal (0).
	/// </summary>
	public int Difficulty
	{
		get
		{
			difficulty = UnityEngine.PlayerPrefs.GetInt( OptionsKey.Difficulty.ToString(), (int)DifficultyType.Normal );
			return difficulty;
		}
		set
		{
			difficulty = value;
			UnityEngine.PlayerPrefs.SetInt( OptionsKey.Difficulty.ToString(), difficulty );
		}
	}
	private int difficulty;

	
	/// <summary>
	/// Returns the first threshold greater than achievementValue, or the last one once all are
	/// reached. The array must be ascending and non-empty. With { 5,10,20,... }, a value of 7 gives
	/// 10, 10 gives 20, and 1000 gives 1000.
	/// </summary>
	private int GetAchievementTarget( int achievementValue, int[] stack )
	{
		int target = stack[ stack.Length - 1 ];
		for( int i = 0; i < stack.Length; i ++ )
		{
			if( achievementValue < stack[ i ] )
			{
				target = stack[ i ];
				break;
			}
		}
		return target;
	}
	
	
	private int [] firstCompletedTargetStack = new int [] { 5,10,20,30,50,60,1000 };
	public int FirstCompleted
	{
		get
		{
			firstCompleted = UnityEngine.PlayerPrefs.GetInt( AchievementKey.FirstCompleted.ToString(), 0 );
			return firstCompleted;
		}
		set
		{
			firstCompleted = value;
			UnityEngine.PlayerPrefs.SetInt( AchievementKey.FirstCompleted.ToString(), value );
		}
	}
	private int firstCompleted;
	public int FirstCompletedTarget { get{ return GetAchievementTarget( FirstCompleted, firstCompletedTargetStack ); } }
	
	

	private int [] prefectCompletedTargetStack = new int [] { 5,10,15,20,30,50 };
	public int PrefectCompleted
	{
		get
		{
			prefectCompleted = UnityEngine.PlayerPrefs.GetInt( AchievementKey.PrefectCompleted.ToString(), 0 );
			return prefectCompleted;
		}
		set
		{
			prefectCompleted = value;
			UnityEngine.PlayerPrefs.SetInt( AchievementKey.PrefectCompleted.ToString(), value );
		}
	}
	private int prefectCompleted;
	public int PrefectCompletedTarget { get{ return GetAchievementTarget( PrefectCompleted, prefectCompletedTargetStack ); } }

	
	private int [] moveTimesTargetStack = new int [] { 100,200,500,1000,5000,10000,50000,100000 };
	public int MoveTimes
	{
		get
		{
			moveTimes = UnityEngine.PlayerPrefs.GetInt( AchievementKey.MoveTimes.ToString(), 0 );
			return moveTimes;
		}
		set
		{
			moveTimes = value;
			UnityEngine.PlayerPrefs.SetInt( AchievementKey.MoveTimes.ToString(), value );
		}
	}
	private int moveTimes;
	public int MoveTimesTarget { get{ return GetAchievementTarget( MoveTimes, moveTimesTargetStack ); } }
	
	private int [] unlockTimesTargetStack = new int [] { 100,200,500,1000,5000,10000,50000,100000 };
	public int UnlockTimes
	{
		get
		{
			unlockTimes = UnityEngine.PlayerPrefs.GetInt( AchievementKey.UnlockTimes.ToString(), 0 );
			return unlockTimes;
		}
		set
		{
			unlockTimes = value;
			UnityEngine.PlayerPrefs.SetInt( AchievementKey.UnlockTimes.ToString(), value );
		}
	}
	private int unlockTimes;
	public int UnlockTimesTarget { get{ return GetAchievementTarget( UnlockTimes, unlockTimesTargetStack ); } }

	
	private int [] wasteStepTargetStack = new int [] { 50,100,200,500,1000,5000,10000,50000,100000 };
	public int WasteStep
	{
		get
		{
			wasteStep = UnityEngine.PlayerPrefs.GetInt( AchievementKey.WasteStep.ToString(), 0 );
			return wasteStep;
		}
		set
		{
			wasteStep = value;
			UnityEngine.PlayerPrefs.SetInt( AchievementKey.WasteStep.ToString(), value );
		}
	}
	private int wasteStep;
	public int WasteStepTarget { get{ return GetAchievementTarget( WasteStep, wasteStepTargetStack ); } }

	
	private int [] wasteTimeTargetStack = new int [] { 30,100,200,500,1000,5000,10000,50000,100000 };
	public HanoiTime WasteTime
	{
		get
		{
			if( wasteTime == null )
			{ wasteTime = new HanoiTime(); }
			
			// Stored as a comma-separated string with default 0,0,0. The same HanoiTime object is
			// reused and handed the stored string on every read.
			wasteTime.StringToTime( UnityEngine.PlayerPrefs.GetString( AchievementKey.WasteTime.ToString(), string.Format( "{0},{0},{0}", 0 ) ) );
			return wasteTime;
		}
		set
		{
			wasteTime = value;
			UnityEngine.PlayerPrefs.SetString( AchievementKey.WasteTime.ToString(), wasteTime.TimeToString() );
		}
	}
	private HanoiTime wasteTime;
	/// <summary>
	/// This target compares the Days part of the accumulated time against the thresholds.
	/// </summary>
	public int WasteTimeTarget { get{ return GetAchievementTarget( WasteTime.Days, wasteTimeTargetStack ); } }
	
	

	public int BestStep
	{
		get
		{
			// Computes 2^n − 1 for the current level, the fewest moves for n disks: level 3 gives
			// 7, level 10 gives 1023.
			return (int)Mathf.Pow( 2.0f, CurrentLevel ) - 1;
		}
	}
	
	

	public int ForzenBall
	{
		get
		{
			forzenBall = UnityEngine.PlayerPrefs.GetInt( InfoBarKey.ForzenBall.ToString(), 0 );
			return forzenBall;
		}
		set
		{
			forzenBall = value;
			UnityEngine.PlayerPrefs.SetInt( InfoBarKey.ForzenBall.ToString(), forzenBall );
		}
	}
	private int forzenBall;
	
	public int RecoverBall
	{
		get
		{
			recoverBall = UnityEngine.PlayerPrefs.GetInt( InfoBarKey.RecoverBall.ToString(), 0 );
			return recoverBall;
		}
		set
		{
			recoverBall = value;
			UnityEngine.PlayerPrefs.SetInt( InfoBarKey.RecoverBall.ToString(), recoverBall );
		}
	}
	private int recoverBall;
	
	

	public bool ContinueGame
	{
		get
		{
			// Stored as 1 or 0, and any other stored number reads as false.
			continueGame = UnityEngine.PlayerPrefs.GetInt( MiscKey.ContinueGame.ToString(), 0 ) == 1 ? true : false;
			return continueGame;
		}
		set
		{
			continueGame = value;
			UnityEngine.PlayerPrefs.SetInt( MiscKey.ContinueGame.ToString(), continueGame == true ? 1 : 0 );
		}
	}
	private bool continueGame;


	public void SaveData()
	{
		// Flushes pending PlayerPrefs writes to disk. Setters alone do not call this.
		UnityEngine.PlayerPrefs.Save();
	}
	
	
	public void ClearData()
	{
		// Removes every PlayerPrefs key of the app, not only the ones named here.
		UnityEngine.PlayerPrefs.DeleteAll();
	}
	
	
	public string GetDataKey( System.Enum key )
	{
		// Prefixes the current level, so level 5 and InfoBarKey.ElapsedTime give the key
		// 5_ElapsedTime.
		return Instance.CurrentLevel + "_" + key.ToString();
	}


	/// <summary>
	/// Stores the level's elapsed time under its per-level key, then adds the level's unsaved
	/// counters to the lifetime totals. UnSavedReset runs last, after every total has been updated.
	/// </summary>
	public void ProcessMiscData( bool counterWasteStep )
	{
		UnityEngine.PlayerPrefs.SetString( GetDataKey( InfoBarKey.ElapsedTime ), Instance.CurrentLevelData.ElapsedTime.TimeToString() );
		
		if( counterWasteStep )
		{
			// Wasted steps are the steps beyond BestStep, floored at zero. Solving level 3 in 10
			// steps adds 3, and in 7 steps adds 0.
			int wasteStepNum = Instance.CurrentLevelData.ElapsedStep - Instance.BestStep;
			if( wasteStepNum < 0 ) { wasteStepNum = 0; }
			Instance.WasteStep += wasteStepNum;
		}
		
		Instance.MoveTimes += Instance.CurrentLevelData.UnSavedElapsedStep;
		Instance.UnlockTimes += Instance.CurrentLevelData.UnSavedUnlockTimes;
		// Assigning through the setter is what writes the summed time back to PlayerPrefs.
		Instance.WasteTime = Instance.WasteTime.SumTime( Instance.WasteTime, Instance.CurrentLevelData.UnSavedElapsedTime );
		Instance.CurrentLevelData.UnSavedReset();
	}
	
	

	public enum StackType
	{
		StackA,
		StackB,
		StackC,
	}
	
	

	/// <summary>
	/// Bounds used for clamping UnlockedLevel and as the default for level keys.
	/// </summary>
	public const int MinLevel = 3;
	public const int MaxLevel = 64;
	public const float FullEnergy = 9000.0f;
	

	/// <summary>
	/// These two flags are held in memory and never written to PlayerPrefs.
	/// </summary>
	public bool EnergyForzen = false;
	public bool EnergyRecovering = false;
	
	
	/// <summary>
	/// Lives only in memory, unlike the PlayerPrefs-backed values, so it starts empty on each run.
	/// </summary>
	private Dictionary<int, LevelData> levelData = new Dictionary<int, LevelData>();
}
