/*
 * Runs one client's side of an online cooperative round: a countdown bar that fills as time
 * passes, wrong clicks that cost time, clock and tip items, and the end handshake with the
 * partner. Each client keeps its own remaining time. Wrong clicks and clock items are each applied
 * locally and then sent as a peer message, so the partner applies the same change through its
 * receive handlers. NewRound must set the round length before the countdown means anything. The
 * end page opens only after both the local time-out and the partner's end message have arrived, in
 * either order.
 */
using System.Collections;
using UnityEngine;

public class GUIOnlineGameCoop : OnlineGameBase
{
	public GameObject imgTime;
	public SpriteText txtTip;
	public SpriteText txtClock;
	public SimpleSprite imgLeft;
	public SimpleSprite imgRight;
	public GameObject endGameGUI;
	public Camera mainCam;
	public SpriteRoot imgWrong;
	public SpriteRoot imgWrong2;
	public SimpleSprite[] imgStar;

	private const int TIME_TO_DEDUCT_BY_WRONG_CLICK = 3;
	private float timeToAdd = 10f;
	private float countDownSecond;
	private float remainTime;
	private bool isReadyToEnd;
	private bool playedTimesUpSound;

	private void OnEnable(){
		gameUtil.guiOnlineGameCoop = this;
		playedTimesUpSound = false;
		isReadyToEnd = false;
		// Alpha is 0, so both wrong markers start invisible until a fade-in animation shows them.
		imgWrong.color = new Color(255,0,0,0);
		imgWrong2.color = new Color(255,0,0,0);
		
		gameUtil.InitGameReferences(imgLeft,imgRight,imgStar,imgTime);
		gameUtil.InitGame();
		
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
		
		audioUtil.PlayInGameMusic();
		
		StartCoroutine(InitThingsWithDelay());
	}
	
	IEnumerator InitThingsWithDelay() {
		yield return new WaitForSeconds(1f);
		adsUtil.DisplayBannerAds();
	}
	
	private void Update(){
		if(gameUtil.IsRunning()){
			CountDownTimer();
		}
	}

	private void CountDownTimer(){
		remainTime -= Time.deltaTime;
		if(remainTime > 0){
			// The bar's height is the elapsed fraction: with a 60-second round and 15 seconds left
			// it is 1 - 15/60 = 0.75. Once time is out, the bar is pinned to full height.
			imgTime.transform.localScale = new Vector3(1 ,1 - (remainTime / countDownSecond), 1);
		}else{
			imgTime.transform.localScale = new Vector3(1 ,1, 1);
		}
		
		// The warning plays once each time the flag is cleared, and only while more than 3 and at
		// most 10 seconds remain. A deduction that jumps straight below 3 skips it.
		if(remainTime <= 10 && remainTime > 3 && !playedTimesUpSound){
			playedTimesUpSound = true;
			audioUtil.PlaySoundEffect(SoundEffectType.NearNoTime);
		}
		
		// remainTime is clamped to 0, so the bar and GetTimeLeft never see a negative value. The
		// game is paused before the end request is sent.
		if(remainTime <= 0){
            audioUtil.StopBackgroundMusic();
			audioUtil.PlaySoundEffect(SoundEffectType.TimesUp);
			remainTime = 0;
            gameUtil.PauseGame();
            RequestEndGame();
		}	
	}

	private void WrongClick(){
		if(gameUtil.IsRunning()){
			audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);
			// With fewer than two touches the mouse position is used; with two or more, a marker
			// is placed at each of the first two touches.
			if(Input.touchCount < 2){
				animUtil.ShowFadeInAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.mousePosition));
			}else{
				animUtil.ShowFadeInAnim(imgWrong, mainCam.ScreenToWorldPoint(Input.GetTouch(0).position));
				animUtil.ShowFadeInAnim(imgWrong2, mainCam.ScreenToWorldPoint(Input.GetTouch(1).position));
			}
			// The cost is applied here and also sent to the partner, whose
			// DeductTimeRequestReceived takes the same 3 seconds off its own timer.
			DeductTime();
			RequestPartnerDeductTime();
		}
	}
	
	private void ClickAddTime() {
        if (gameUtil.IsRunning())
        {
            // With a clock item, one is spent and time is added both locally and on the partner.
            // With none, the shop opens unless an animation is running.
            if (recordUtil.ClockItemCount > 0)
            {
                if (recordUtil.ClockItemCount > 0)
                {
                    recordUtil.ClockItemCount--;
                    AddTime();
                    txtClock.Text = "x" + recordUtil.ClockItemCount;
                }
                RequestPartnerAddTime();
            }
            else if (!animUtil.IsPlayingAnimation)
            {
                audioUtil.PlayButtonClickedSound();
                gameUtil.GoToShop(null);
            }
        }
	}
	
	private void AddTime() {
		audioUtil.PlaySoundEffect(SoundEffectType.Clock);
		// The gain is capped at the round length: with 60 seconds per round and 55 left, 55 + 10 =
		// 65 is cut back to 60. Clearing the flag lets the low-time warning play again.
		remainTime += timeToAdd;
		if (remainTime > countDownSecond) {
			remainTime = countDownSecond;
		}
		playedTimesUpSound = false;
	}
	
	private void DeductTime() {
		// remainTime may go below zero here. The next CountDownTimer call sees a value of 0 or
		// less and ends the round.
		remainTime -= TIME_TO_DEDUCT_BY_WRONG_CLICK;
	}
	
	/// <summary>
	/// Unlike DeductTime, this takes any amount and sends nothing to the partner.
	/// </summary>
	public void DeductTimeAfterPausing(float timeToDeduct) {
		remainTime -= timeToDeduct;
	}
	
	private void ClickTips() {
		if(gameUtil.IsRunning()){
			if (recordUtil.TipsItemCount > 0) {
				// A tip triggers the first untouched marker on the left image, as if it had been
				// clicked, then spends one tip item.
				foreach (Marker marker in gameUtil.objMarkersLeft) {
                    if (!marker.IsTouched) {
                        marker.MarkerClicked();
                        break;
                    }
                }
				recordUtil.TipsItemCount--;
				txtTip.Text = "x" + recordUtil.TipsItemCount;
			}else if (!animUtil.IsPlayingAnimation) {
                audioUtil.PlayButtonClickedSound();
                gameUtil.GoToShop(null);
            }
		}
	}
	
	private void RequestPartnerAddTime() {
		// The message carries only the sender ID; the receiver acts on any message that parses.
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "AddTimeRequestReceived", message.ToString(), true);
	}
	
	private void RequestPartnerDeductTime() {
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "DeductTimeRequestReceived", message.ToString(), true);	
	}
	
	public void AddTimeRequestReceived(string data) {
		OMMessage message = OMMessage.GetMessageObject(data);
		if (message != null) {
			AddTime();
		}
	}
	
	public void DeductTimeRequestReceived(string data) {
		OMMessage message = OMMessage.GetMessageObject(data);
		if (message != null) {
			DeductTime();
		}
	}
	
    protected override void RequestEndGame() {
		// Each side sends its score and then checks the flag. The first of the two events (local
		// time-out, partner's end message) only sets isReadyToEnd; the second opens the end page.
		OMMessage message = new OMMessage(multiplayerUtil.MyPlayerId);
		message.AddInteger(ServerConstants.SCORE, gameUtil.GetCurrentScore());
		GameCenterMultiplayerBinding.sendMessageToAllPeers(multiplayerUtil.GetMessageTarget(), "EndGameRequestReceived", message.ToString(), true);
        if (isReadyToEnd) {
            GoToEndPage();
        } else {
            isReadyToEnd = true;
        }
	}
	
	public void EndGameRequestReceived(string data) {
		OMMessage message = OMMessage.GetMessageObject(data);
		if (message != null) {
			int partnerScore = message.GetInteger(ServerConstants.SCORE, 0);
			// The higher of the two scores becomes the team score, e.g. 1200 here and 1500 from
			// the partner gives 1500. The best score is then saved from it.
			if (partnerScore > gameUtil.GetCurrentScore()) {
				gameUtil.SetCurrentScore(partnerScore);
			}
			
			if (gameUtil.GetCurrentScore() > recordUtil.OnlineCoopBestScore) {
				recordUtil.SaveOnlineCoopBestScore(gameUtil.GetCurrentScore());
			}
			
            if (isReadyToEnd) {
                GoToEndPage();
            } else {
                isReadyToEnd = true;
            }
		}
	}
	
	
	private void GoToEndPage() {
		animUtil.ShowPopUpBoardAnim(endGameGUI, 2);
		StartCoroutine(HideMeAfterAWhile());
	}
	
	IEnumerator HideMeAfterAWhile() {
		// After 2.2 seconds the time bar is reset to empty and the whole game screen is
		// deactivated, leaving the end board showing.
		yield return new WaitForSeconds(2.2f);
		imgTime.transform.localScale = new Vector3(1, 0, 1);
		gameObject.SetActiveRecursively(false);
	}
	
	public void UpdateItemCount() {
		txtTip.Text = "x" + recordUtil.TipsItemCount;
		txtClock.Text = "x" + recordUtil.ClockItemCount;
	}
	
	public void NewRound(float time){
		// Sets both the round length and the remaining time. From round 80 on the flag is preset,
		// so the low-time warning does not play unless a clock item clears it.
		remainTime = time;
        countDownSecond = time;
        if (gameUtil.GetCurrentRound() < 80) {
            playedTimesUpSound = false;
        }else{
            playedTimesUpSound = true;
        }
	}
	
	public float GetTimeLeft() {
		// Returns elapsed seconds, not remaining ones: a 60-second round with 45 seconds left
		// gives 15.
		return (countDownSecond - remainTime);
	}
}
