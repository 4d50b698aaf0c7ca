/*
 * Runs the game scene for one level through a finite state machine that is created in Start and
 * advanced every Update. Start checks that the current level has a curve or hill points, returning
 * to the "SelectLevel" scene if not. Otherwise it resets the counters, hides the popups and enters
 * a LoadingGameState. Gameplay callers report coins, score, hiker encounters, pauses and the
 * level's end here. The pause, slowdown and finish events are passed to the machine's current
 * state, and the rest update the HUD widgets. Coins and score are scaled by the global modifiers,
 * and the star rating comes from ElapsedTime.
 */
using System.Collections.Generic;
using UnityEngine;
using GUITouchTutorialPopup = IxdaLia.GUI.Game.TouchTutorialPopup;
using GUICaroneiroPopup = IxdaLia.GUI.Game.CaroneiroPopup;
using GUILoadingPopupBehaviour = IxdaLia.GUI.Game.LoadingPopupBehaviour;
using GUIPausePopupBehaviour = IxdaLia.GUI.Game.PausePopupBehaviour;
using GUIWinPopup = IxdaLia.GUI.Game.WinPopup.WinPopupBehaviour;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Caroneiros.Effects;
using IxdaLia.Manager;
using IxdaLia.Util;

public class GameSceneManager : SceneManager
{
	/// <summary>
	/// Null when the active scene manager is not a GameSceneManager.
	/// </summary>
	public new static GameSceneManager Current
	{
		get
		{
			return SceneManager.Current as GameSceneManager;
		}
	}
	
	public AudioClip coinEffect;
	public IxdaLia.GUI.Game.CarIndicatorBehaviour carIndicator;
	public IxdaLia.GUI.Game.CarOverhead carOverhead;
	public GUITouchTutorialPopup touchTutorial;
	public IxdaLia.GUI.Game.Objectives.ObjectiveIndicator objectiveIndicator;
	public IxdaLia.GUI.Game.Objectives.ObjectivePopup objectivePopup;
	public GUICaroneiroPopup caroneiroPopup;
	public GUILoadingPopupBehaviour loadingPopup;
	public GUIPausePopupBehaviour pausePopup;
	public GUIWinPopup winPopup;
	
	public UITweener[] hudTweens;
	public string biscuitBonusSprite;
	public string grannyBonusSprite;
	
	/// <summary>
	/// Set from outside this class; GetStars rates the run by it.
	/// </summary>
	public float ElapsedTime { get; set; }
	
	private int score;
	/// <summary>
	/// Running totals since the last ResetAccumulatedScore, passed to carOverhead on each AddScore.
	/// </summary>
	private int accumulatedScore;
	private int accumulatedBonus;
	private int coins;
	
	private CaroneiroEffect currentEffect;
	private List<CaroneiroType> caroneiros;

	public int Score
	{
		get
		{
			return score;
		}
	}
	
	public int Coins
	{
		get
		{
			return coins;
		}
	}
	
	public CaroneiroEffect CurrentEffect
	{
		get
		{
			return currentEffect;
		}
		set
		{
			// Stores the result of value.Instantiate() rather than the object passed in.
			if(value != null)
				currentEffect = value.Instantiate();
			else
				currentEffect = null;
		}
	}
	
	public List<CaroneiroType> EncounteredCaroneiros
	{
		get
		{
			return caroneiros;
		}
	}
	
	public IxdaLia.FSM.FiniteStateMachine<GameSceneManager, IxdaLia.Game.BaseGameState> FSM { get; private set; }

	private void Start()
	{
		// Created before the level check so that Update still has a machine to call if the scene
		// is being left.
		FSM = new IxdaLia.FSM.FiniteStateMachine<GameSceneManager, IxdaLia.Game.BaseGameState>(this);
		
		IxdaLia.Data.LevelInfo level = GameManager.CurrentLevel;
		if(level == null || (level.curve == null && level.hillpoints == null))
		{
			Application.LoadLevel("SelectLevel");
			return;
		}
		
		level.starTimes.Organize();
		
		coins = 0;
		score = 0;
		caroneiros = new List<CaroneiroType>();
		
		winPopup.Hide(true);
		loadingPopup.Hide(true);
		pausePopup.Hide(true);
		caroneiroPopup.Hide(true);
		UpdateTutorial(IxdaLia.GUI.Game.TouchTutorialType.NONE, false);
		objectiveIndicator.UpdateData();
		objectivePopup.UpdateData();
		
		// Entered only after every popup and indicator has been reset.
		FSM.ChangeState(new IxdaLia.Game.LoadingGameState());
	}
	
	private void Update()
	{
		FSM.Update();
	}
	
	private void OnApplicationPause(bool paused)
	{
		// Only pausing is forwarded; resuming from the application does not call OnUnpause.
		if(paused)
			OnPause();
	}

	public int GetStars()
	{
		IxdaLia.Data.LevelInfo level = GameManager.CurrentLevel;
		// Without star times, the thresholds scale with level length. For example, a distance of
		// 1000 gives 45, 67.5 and 90 seconds: 50 s earns 2 stars, 40 s earns 3 and 100 s earns 0.
		if(!level.starTimes.useTimes)
		{
			float distance = level.endDistance - level.startDistance;
			float threeStarsTime = distance * 0.045f;
			int stars = 0;
			if(ElapsedTime < threeStarsTime)
				stars++;
			if(ElapsedTime < threeStarsTime * 1.5f)
				stars++;
			if(ElapsedTime < threeStarsTime * 2)
				stars++;
			return stars;
		}
		return level.starTimes.GetStarCount(ElapsedTime);
	}
	
	public void OnGetCoin(int amount)
	{
		// Floors after scaling, so 5 coins at a 1.5 modifier add 7.
		coins += Mathf.FloorToInt(amount * GameManager.Modifiers.CoinModifier);
		SoundManager.PlayEffect(coinEffect);
	}
	
	public void ResetAccumulatedScore()
	{
		accumulatedScore = 0;
		accumulatedBonus = 0;
	}
	
	public void AddScore(int amount)
	{
		// Example: amount 10 at modifier 1.5 adds 15 to score and 5 to the bonus, so the overhead
		// shows 10 plus a bonus of 5. A modifier of 0 or less adds nothing (or subtracts) and
		// shows the granny sprite instead.
		float modifier = GameManager.Modifiers.ScoreModifier;
		int roundedAmount = Mathf.FloorToInt(amount * modifier);
		score += roundedAmount;
		accumulatedScore += roundedAmount;
		if(modifier > 1f)
		{
			// Floored separately from roundedAmount, so the base shown (accumulated minus bonus)
			// can differ from the raw amounts by rounding.
			int bonus = Mathf.FloorToInt(amount * (modifier - 1f));
			accumulatedBonus += bonus;
			carOverhead.AddScore(accumulatedScore - accumulatedBonus, null);
			carOverhead.AddBonusScore(accumulatedBonus, biscuitBonusSprite);
		}
		else if(modifier <= 0f)
		{
			carOverhead.AddScore(accumulatedScore, grannyBonusSprite);
		}
		else
		{
			carOverhead.AddScore(accumulatedScore, null);
		}
	}

	public void OnEncouterCaroneiro(CaroneiroBehaviour hiker)
	{
		caroneiros.Add(hiker.type);
		caroneiroPopup.Show(hiker);
		objectiveIndicator.OnEncounterCaroneiro(hiker.type);
		// Time runs at 5% while the hiker popup is shown; this method does not restore it.
		Time.timeScale = 0.05f;
	}
	
	public void OnFinishSlowdown(CaroneiroEffect effect)
	{
		// Goes through the property, so an instance of the effect is stored.
		CurrentEffect = effect;
		caroneiroPopup.Hide();
		if(FSM.CurrentState != null)
			FSM.CurrentState.OnFinishSlowdown();
	}

	public void OnPause()
	{
		if(FSM.CurrentState != null)
			FSM.CurrentState.OnPause();
	}
	
	public void OnUnpause()
	{
		if(FSM.CurrentState != null)
			FSM.CurrentState.OnUnpause();
	}
	
	public void OnFinishLevel()
	{
		objectiveIndicator.OnFinishLevel();
		// The running effect is stopped before the state reacts to the level's end.
		if(CurrentEffect != null)
		{
			CurrentEffect.StopEffect();
			CurrentEffect = null;
		}
		
		if(FSM.CurrentState != null)
			FSM.CurrentState.OnFinishLevel();
	}
	
	public void UpdateTutorial(IxdaLia.GUI.Game.TouchTutorialType type, bool enable)
	{
		touchTutorial.UpdateData(type, enable);
	}
	
	public void ShowHUD(bool immediate)
	{
		// The HUD tweens treat factor 0 as shown: immediate mode jumps there, otherwise
		// Play(false) runs the tween back toward it.
		foreach(UITweener tween in hudTweens)
		{
			if(immediate)
				tween.Sample(0f, true);
			else
				tween.Play(false);
		}
	}
	
	public void HideHUD(bool immediate)
	{
		// Factor 1 is hidden; immediate mode jumps there, otherwise the tween plays forward to it.
		foreach(UITweener tween in hudTweens)
		{
			if(immediate)
				tween.Sample(1f, true);
			else
				tween.Play(true);
		}
	}
}
