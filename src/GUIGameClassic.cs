/*
 * Runs a timed single-player round. NewRound sets the round length, and Update lowers the time
 * left on each frame while the game runs. The time bar's vertical scale grows as time is spent.
 * Wrong clicks cost seconds, the clock item adds seconds, and the tip item reveals the first
 * unfound left marker. When time reaches zero, the game pauses and the end board pops up after 2.5
 * seconds; the bar refills after the same delay. Item counts on screen are read from recordUtil on
 * enable, after each item use and in UpdateItemCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIGameClassic : IGameBase {

	public SpriteText txtTip;
	public SpriteText txtClock;
	public GameObject panClock;
	
	/// <summary>
	/// Full length of the current round and the divisor for the time bar's scale; NewRound is the
	/// only place that sets it.
	/// </summary>
	private float countDownSecond;
	/// <summary>
	/// Seconds left: lowered on each frame and by wrong clicks, raised by the clock item but never
	/// above countDownSecond.
	/// </summary>
	private float remainTime;
	/// <summary>
	/// Limits the low-time sound to one play each time the clock drops to ten seconds or less;
	/// OnEnable, the clock item and NewRound can reset it.
	/// </summary>
	private bool playedTimesUpSound;
	
	protected override void Awake() {
		base.Awake();
		
		flurryEventName = "Start Classic Mode";
		
		gameUtil.guiGameClassic = this;
		
		if (gameUtil.is16Ratio) {
			panClock.transform.localPosition = new Vector3(417, panClock.transform.localPosition.y, panClock.transform.localPosition.z);
		}
	}

	
	protected override void OnEnable () {
		playedTimesUpSound = false;
		// Makes the wrong-click marks fully transparent before the round; the second mark is
		// optional and may be null.
		imgWrong1.color = new Color(imgWrong1.Color.r, imgWrong1.Color.g, imgWrong1.Color.b, 0);
		if (imgWrong2 != null) {
			imgWrong2.color = new Color(imgWrong2.Color.r, imgWrong2.Color.g, imgWrong2.Color.b, 0);
		}
		
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
		
		base.OnEnable();
	}
	
	private void Update () {
		
		if (gameUtil.IsRunning()) {
			CountDownTimer();
			
			if (Input.GetKey(KeyCode.Escape)) {
				ShowPauseDialog();
			}
		}
	}
	
	private void CountDownTimer () {
		remainTime -= Time.deltaTime;
		
		if (remainTime > 0) {
			// The bar shows the share of time already spent: with countDownSecond 60 and
			// remainTime 45, the y scale is 1 - 45/60 = 0.25.
			imgTime.transform.localScale = new Vector3(1, 1 - remainTime/countDownSecond, 1);
		} else {
			imgTime.transform.localScale = new Vector3(1, 1, 1);
		}
		
		// Fires once at ten seconds or less. A round that starts with ten or less plays it at
		// once, unless NewRound preset the flag from round 80 on.
		if (remainTime <= 10 && !playedTimesUpSound) {
			playedTimesUpSound = true;
			audioUtil.PlaySoundEffect(SoundEffectType.NearNoTime);
		}
			
		if (remainTime <= 0) {
			audioUtil.StopBackgroundMusic();
			audioUtil.PlaySoundEffect(SoundEffectType.TimesUp);
			
			// Clamping at zero makes GetTimeLeft report exactly the round length once time runs
			// out.
			remainTime = 0;
			StartCoroutine(RefillTimeBar());
		
			gameUtil.PauseGame();
			animUtil.ShowPopUpBoardAnim(guiGameEnd, 2.5f);
		}
	}
	
	/// <summary>
	/// Waits as long as the end-board popup delay, then fills the bar back to full scale.
	/// </summary>
	private IEnumerator RefillTimeBar () {
		yield return new WaitForSeconds(2.5f);
		imgTime.transform.localScale = new Vector3(1, 1, 1);
	}
	
	private void WrongClick () {
		if (gameUtil.IsRunning()) {
			audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);
				
			// Fewer than two touches count as one wrong click and cost 3 seconds; two or more
			// touches mark both points and cost 6.
			if (Input.touchCount < 2) {
				// Mouse
				animUtil.ShowFadeInAnim(this.imgWrong1, mainCam.ScreenToWorldPoint(Input.mousePosition));
				remainTime -= 3;
				
			} else {
				// Tap
				animUtil.ShowFadeInAnim(this.imgWrong1, mainCam.ScreenToWorldPoint(Input.GetTouch(0).position));
				if (imgWrong2 != null) {
					animUtil.ShowFadeInAnim(this.imgWrong2, mainCam.ScreenToWorldPoint(Input.GetTouch(1).position));
				}
				remainTime -= 6;
			}
		}
	}
	
	
	private void ClickAddTime () {
		if (gameUtil.IsRunning()) {
			if (recordUtil.ClockItemCount > 0) {
				audioUtil.PlaySoundEffect(SoundEffectType.Clock);
				
				// Adds 10 seconds but caps the total at the round length: with countDownSecond 60
				// and remainTime 55, the result is 60, not 65.
				remainTime += 10;
				if (remainTime > countDownSecond) {
					remainTime = countDownSecond;
				}
				recordUtil.ClockItemCount --;
				// Re-arms the low-time sound so it can play again if time falls back to ten
				// seconds or less.
				this.playedTimesUpSound = false;
				txtClock.Text = "x" + recordUtil.ClockItemCount;
				
			} else if (!animUtil.IsPlayingAnimation) {
				audioUtil.PlayButtonClickedSound();
				gameUtil.GoToShop(null);
				gameUtil.PauseGame();
			}
		}
		
	}
	
	private void ClickTips () {
		if (gameUtil.IsRunning()) {
			if (recordUtil.TipsItemCount > 0) {
				audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
				
				// Clicks the first left marker that isn't touched yet, so the pair is revealed the
				// same way a player's correct click reveals it. The tip count drops after the loop
				// either way.
				foreach(Marker tmpMarker in gameUtil.objMarkersLeft) {
					if (!tmpMarker.IsTouched) {
						tmpMarker.MarkerClicked();
						break;
					}
				}
				recordUtil.TipsItemCount --;
				txtTip.Text = "x" + recordUtil.TipsItemCount;
				
			} else if (!animUtil.IsPlayingAnimation) {
				audioUtil.PlaySoundEffect(SoundEffectType.ButtonClick);
				gameUtil.GoToShop(null);
				gameUtil.PauseGame();
			}
		}
	}
	
	public void UpdateItemCount () {
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
	}
	
	public void NewRound (float time) {
		NewRound(time, false);
	}
	
	/// <summary>
	/// A continued round gets twice the given time, so 30 becomes 60. Both the time left and the
	/// bar's full length are reset.
	/// </summary>
	public void NewRound (float time, bool isContinue) {
		if (isContinue) {
			time *= 2;
		}
		
		remainTime = time;
		countDownSecond = time;
		
		// From round 80 on, the low-time sound starts already silenced; the clock item can still
		// re-arm it.
		if (gameUtil.GetCurrentRound() < 80) {
			this.playedTimesUpSound = false;
		} else {
			this.playedTimesUpSound = true;
		}
	}	
	
	/// <summary>
	/// Returns the seconds spent so far, not the seconds left: countDownSecond 60 with remainTime
	/// 45 gives 15.
	/// </summary>
	public float GetTimeLeft () {
		return countDownSecond - remainTime;
	}
}
