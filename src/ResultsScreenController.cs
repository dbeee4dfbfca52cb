/*
 * Runs the post-match results flow. It works out experience from kills, destroyed parts and newly
 * completed missions, and animates the progress bar from the pre-match total to the new one. It
 * then shows the level-up rewards or returns to the menu. OnAppears does the bookkeeping and is
 * guarded by the static isShowed flag: while that flag is true, the screen goes straight to the
 * menu. The stage field records the point NextButton advances from, and scores are reported to
 * leaderboards once the local user authenticates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultsScreenController : IScreenController
{
	public MissionListController missionList;
	public DestroyedController destroyedController;
	public ResultLevelUpController levelUp;
	public GameObject TitleWon;
	public GameObject TitleLose;
	public GameObject Lable;

	private PlayerLevels.LevelInfo	m_CurrentLevel;
	private PlayerLevels.LevelInfo	m_PrevLevel;
	private PlayerLevels.LevelInfo	m_NextLevel;

	private long	m_CurrentExperience;
	private long	m_PickupExperience;
	private long	m_KillExperience;
	private long	m_MissionExperience;
	private bool	m_IsLevelUp;

	private PlayerLevels.LevelInfo[]	m_LevelsUpped;
	private Stage stage;

	private Missions.MissionInfo[]	m_CurrentMissions;

	public static bool Won;

	static bool askLogging = true;

	public static bool isShowed = true;

	public float delayBeforeCounter = 0.5f;

	public Image progress;
	public Text level;
	public Text rank;

	private enum Stage
	{
		Kills,
		Missions,
		LevelUp
	}

	public override void OnAppears()
	{
		// An appearance while isShowed is still true skips the whole tally, so mission rewards and
		// level rewards are not granted twice.
		if(isShowed)
		{
			GoToMenu();
			return;
		}

		isShowed = true;

		StopAllCoroutines();
		CancelInvoke();

		SoundManager.Play ("menu_music", true, false);
		SoundManager.Stop ("fight_music");

		Debug.Log ("Finished offline game: " + !GameController.instance.isOnline);

		// Online kills are worth more: 4 online kills and 2 destroyed parts give 4*150 + 2*100 =
		// 800.
		int expPerKill = GameController.instance.isOnline ? 150 : 60;
		m_KillExperience = GameScreenController.instance.planesDestroyed * expPerKill;
		m_KillExperience += GameScreenController.instance.partsDestroyed * 100;

		System.Text.StringBuilder log = new System.Text.StringBuilder();
		log.Append("KillPlanes ").Append(string.Format("{0} -> {1}, ", GameScreenController.instance.planesDestroyed, GameScreenController.instance.planesDestroyed * expPerKill)).
			Append("partsDestroyed ").Append(string.Format("{0} -> {1}, ", GameScreenController.instance.partsDestroyed, GameScreenController.instance.partsDestroyed * 100));

		m_MissionExperience = 0;
		m_CurrentMissions = Missions.GetCurrent();

		Missions.MissionInfo[] completed = Missions.GetCurrentAndCompleted();
		int index = 0;
		for (int i = 0; i < completed.Length; i++) 
		{
			// Each mission that is completed but not yet viewed is marked viewed and earns 300
			// experience once.
			if(completed[i].IsCompleted() && !completed[i].IsViewed())
			{
				completed[i].SetViewed();
				m_MissionExperience += 300;
				
				// The n-th newly completed mission is attached to the n-th current mission slot;
				// extra ones beyond the slot count still earn experience but get no slot.
				if(index < m_CurrentMissions.Length)
				{
					m_CurrentMissions[index].replaceWith = completed[i];
				}
				
				index++;
			}
		}
		
		log.Append("missions: ").Append(m_MissionExperience);
		
		Debug.Log(log.ToString());

		// Only mission experience is added here; the line below treats kill experience as already
		// included in the stored total.
		PlayerInfo.Add (PlayerInfo.Param.Experience, m_MissionExperience);

		// Rewinds to the pre-match total: a stored 5000 that includes 300 mission and 800 kill
		// experience gives a starting value of 3900.
		m_CurrentExperience = (long)PlayerInfo.Get (PlayerInfo.Param.Experience) - m_KillExperience - m_MissionExperience;

		PlayerLevels.LevelInfo levelBefore = PlayerLevels.GetLevel (m_CurrentExperience);
		PlayerLevels.LevelInfo levelAfter = PlayerLevels.GetLevel (PlayerInfo.Get (PlayerInfo.Param.Experience));

		m_IsLevelUp = levelBefore.level != levelAfter.level;

		// One entry per level gained; if the level is unchanged the array is empty.
		m_LevelsUpped = new PlayerLevels.LevelInfo[levelAfter.level - levelBefore.level];

		for (int i = levelBefore.level + 1; i <= levelAfter.level; i++) 
		{
			// Going from level 3 to 5 fills slots 0 and 1 with GetLevelById(3) and
			// GetLevelById(4), one less than each new level number, and each reward is granted
			// right away through AddReward.
			m_LevelsUpped[i - (levelBefore.level + 1)] = PlayerLevels.GetLevelById (i - 1);
			m_LevelsUpped[i - (levelBefore.level + 1)].AddReward();
		}

		GoToKills ();

		SetProgress ();

		// Read now so the callback reports this match's kill count.
		long kills = GameScreenController.instance.planesDestroyed;
		
		Social.localUser.Authenticate((bool success) => { 
			if(success)
			{
				Social.ReportScore((long)PlayerInfo.Get (PlayerInfo.Param.Experience), "LEADERBOARD_EXPERIENCE_ID", (bool successPost) => {
					Debug.Log ("Success send exp");
				});

				// Experience is reported on every successful sign-in; rating and kills are
				// reported only online and only while askLogging is still true.
				if(GameController.instance.isOnline && askLogging)
				{
					Social.ReportScore((long)PlayerInfo.Get (PlayerInfo.Param.Rating), "LEADERBOARD_RATING_ID", (bool successPost) => {
						Debug.Log ("Success send rating");
					});
					
					Social.ReportScore(kills, "LEADERBOARD_KILLS_ID", (bool successPost) => {
						Debug.Log ("Success send kills");
					});
				}
			}
			else
			{
				// A failed sign-in turns off the rating and kill reports for as long as this
				// static flag stays false.
				askLogging = false;
			}
		});
	}

	private void GoToKills()
	{
		stage = Stage.Kills;

		destroyedController.gameObject.SetActive(true);
		levelUp.gameObject.SetActive(false);

		TitleLose.SetActive(!Won);
		TitleWon.SetActive(Won);
		Lable.SetActive(true);

		destroyedController.Show (GameScreenController.instance.planesDestroyed, GameScreenController.instance.bonusesPicked, GameScreenController.instance.partsDestroyed, delayBeforeCounter);
		
		// The counter and the destroyed-objects display use the same delayBeforeCounter, so they
		// start together.
		StartCoroutine (IncreaseKill (delayBeforeCounter));
	}

	private void GoToMisions()
	{
		// There is no separate mission step: stage is only ever set to Kills or LevelUp here, so
		// NextButton from Kills goes straight to the level-up stage.
		GoToLevelUp ();
	}

	private void GoToLevelUp()
	{
		stage = Stage.LevelUp;

		// With no gained levels the results flow ends and the menu opens.
		if (m_IsLevelUp && m_LevelsUpped != null && m_LevelsUpped.Length > 0)
		{
			destroyedController.gameObject.SetActive(false);

			TitleLose.SetActive(false);
			TitleWon.SetActive(false);
			Lable.SetActive(false);

			levelUp.gameObject.SetActive(true);
			levelUp.GetComponent<ResultLevelUpController>().Show (m_LevelsUpped);

			SoundManager.Play ("levelUp", false, true);
		}
		else
		{
			GoToMenu();
		}
	}

	private void GoToMenu()
	{
		MenuController.instance.GoToScreen (typeof(MenuScreenController));
	}

	private IEnumerator IncreaseKill(float delayBeforeCounter)
	{
		int steps = 50;
		
		yield return new WaitForSeconds (delayBeforeCounter);

		long startExpa = m_CurrentExperience;
		
		for (int i = 0; i < steps; i++) 
		{
			// Interpolates over 50 frames: with 800 kill experience the bar climbs 16 per frame
			// and reaches +784, and the assignment after the loop lands exactly on +800.
			m_CurrentExperience = startExpa + (long)((float)i / steps * m_KillExperience);
			SetProgress();
			yield return null;
		}

		m_CurrentExperience = startExpa + m_KillExperience;
		SetProgress ();

		// Mission experience follows, so the bar ends at the new total.
		yield return IncreaseMissions (0f);
	}

	private IEnumerator IncreaseMissions(float delayBeforeCounter)
	{
		int steps = 50;

		yield return new WaitForSeconds (delayBeforeCounter);

		long startExpa = m_CurrentExperience;
		
		for (int i = 0; i < steps; i++) 
		{
			m_CurrentExperience = startExpa + (long)((float)i / steps * m_MissionExperience);
			SetProgress();
			yield return null;
		}

		m_CurrentExperience = startExpa + m_MissionExperience;
		SetProgress ();
	}

	private void SetProgress()
	{
		// Levels are looked up from the animated value, so the level and rank labels change
		// mid-animation when a threshold is crossed.
		m_CurrentLevel = PlayerLevels.GetLevel (m_CurrentExperience);
		m_PrevLevel = PlayerLevels.GetPrevLevel (m_CurrentExperience);
		m_NextLevel = PlayerLevels.GetNextLevel (m_CurrentExperience);

		// A null next level means the top level, shown as a full bar.
		if (m_NextLevel == null)
		{
			progress.fillAmount = 1.0f;
		}
		else
		{
			// Fraction of the way through the current level: at 3900 experience between thresholds
			// 3500 and 4500, the bar is 0.4 full.
			progress.fillAmount = (m_CurrentExperience - m_CurrentLevel.exp) / (float)(m_NextLevel.exp - m_CurrentLevel.exp);
		}

		level.text = m_CurrentLevel.level.ToString();
		rank.text = Localizator.s(m_CurrentLevel.title);
	}

	public override void OnDissappears ()
	{
	}

	public void NextButton()
	{
		SoundManager.Play ("click", false, true);

		switch (stage) 
		{
		case Stage.Kills:
			GoToMisions();
			break;

		case Stage.Missions:
			GoToLevelUp();
			break;

		case Stage.LevelUp:
			GoToMenu();
			break;
		}
	}
}
