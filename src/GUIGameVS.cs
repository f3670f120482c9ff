/*
 * Local two-player mode on one screen, split at world x = 0: the left half belongs to player one
 * and the right half to player two. After every 20 seconds of play, both lock buttons pop up at
 * random spots for three seconds. Tapping one locks the opponent for three seconds and hides the
 * buttons. The static wrong-click flags double as that lock: while a player's flag is set, their
 * wrong taps get no new mark. When the game is not running, Update clears both flags and restarts
 * the item countdown every frame.
 */
using UnityEngine;

public class GUIGameVS : IGameBase
{
    /// <summary>
    /// Seconds a lock lasts, and also how long the lock buttons stay up before being hidden.
    /// </summary>
    const float lockTime = 3;
    bool counting;
    float itemRemainTime;
    public GameObject btnLockPlayer1, btnLockPlayer2;
    public GameObject lockBorder;
    public static bool player1Found = false;
    /// <summary>
    /// True while this player's wrong mark is showing (one second) or while the opponent has locked
    /// them.
    /// </summary>
    public static bool player1WrongClick;
    public static bool player2WrongClick;

    #region Function

    protected override void Awake()
    {
        base.Awake();

        this.flurryEventName = "Start Local VS";
    }

    protected override void OnEnable()
    {
        this.counting = true;
        this.itemRemainTime = 20f;
        this.btnLockPlayer1.SetActiveRecursively(false);
        this.btnLockPlayer2.SetActiveRecursively(false);
        this.imgWrong1.color = new Color(255, 255, 255, 0);
        this.imgWrong2.color = new Color(255, 255, 255, 0);
        this.lockBorder.SetActiveRecursively(false);

        GUIGameVS.player1WrongClick = false;
        GUIGameVS.player2WrongClick = false;

        // Win counts start at zero each time the mode opens; GUIGameVSEnd reads them to pick the
        // winner.
        gameUtil.player1WinCount = 0;
        gameUtil.player2WinCount = 0;
        gameUtil.vsGameEndGUI = this.guiGameEnd;

        base.OnEnable();
    }

    void Update()
    {
        if (gameUtil.IsRunning())
        {
            if (counting)
            {
                // Count down
                CountDownTime();
            }

            // Escape, which Unity also reports for the Android back key, opens the pause dialog.
            if (Input.GetKey(KeyCode.Escape))
            {
                ShowPauseDialog();
            }
        }
        else
        {
            // Reset
            StartNewItemCount();
            ResetPlayerOneStatus();
            ResetPlayerTwoStatus();
        }
    }
    
    private void PlayerWrongClick()
    {
        if (gameUtil.IsRunning())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.WrongMark);

            // With fewer than two touches, the tap is read from the mouse position.
            if (Input.touchCount < 2)
            {
                Vector3 pos = mainCam.ScreenToWorldPoint(Input.mousePosition);

                // A tap exactly on x = 0 marks neither player.
                if (pos.x < 0)
                {
                    if (!GUIGameVS.player1WrongClick)
                    {
                        ShowWrongClickMark(true, pos);
                    }
                }
                else if (pos.x > 0)
                {
                    if (!GUIGameVS.player2WrongClick)
                    {
                        ShowWrongClickMark(false, pos);
                    }
                }
            }
            else
            {
                Vector3 posOne = mainCam.ScreenToWorldPoint(Input.GetTouch(0).position);
                Vector3 posSecond = mainCam.ScreenToWorldPoint(Input.GetTouch(1).position);

                // With two touches, marks are shown only when the touches fall on opposite halves;
                // two touches on the same side mark nothing.
                if (posOne.x < 0 && posSecond.x > 0)
                {
                    if (!GUIGameVS.player1WrongClick)
                    {
                        ShowWrongClickMark(true, posOne);
                    }

                    if (!GUIGameVS.player2WrongClick)
                    {
                        ShowWrongClickMark(false, posSecond);
                    }
                }
                else if (posOne.x > 0 && posSecond.x < 0)
                {
                    if (!GUIGameVS.player1WrongClick)
                    {
                        ShowWrongClickMark(true, posSecond);
                    }

                    if (!GUIGameVS.player2WrongClick)
                    {
                        ShowWrongClickMark(false, posOne);
                    }
                }
            }
        }
    }
    #endregion

    private void ShowWrongClickMark(bool isPlayer1, Vector3 clickPos)
    {
        if (isPlayer1)
        {
            this.animUtil.ShowFadeInAnim(this.imgWrong1, clickPos);
            GUIGameVS.player1WrongClick = true;
            // The flag clears after one second, which allows the next mark.
            this.Invoke("ResetPlayerOneStatus", 1f);
        }
        else
        {
            this.animUtil.ShowFadeInAnim(this.imgWrong2, clickPos);
            GUIGameVS.player2WrongClick = true;
            this.Invoke("ResetPlayerTwoStatus", 1f);
        }
    }

    private void ResetPlayerOneStatus()
    {
        GUIGameVS.player1WrongClick = false;
    }

    private void ResetPlayerTwoStatus()
    {
        GUIGameVS.player2WrongClick = false;
    }

    private void PlayerOneLockClick()
    {      
        if (gameUtil.IsRunning())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.VSAttack);

            // Player one's lock targets player two: the border goes over the right image and
            // player two's flag is held for lockTime.
            this.animUtil.ShowItemAnim(lockBorder, this.imgRight.transform.localPosition);
            GUIGameVS.player2WrongClick = true;
            // The pending one-second reset is cancelled so it cannot end the lock early.
            this.CancelInvoke("ResetPlayerTwoStatus");

            // Unlock after 3 seconds
            this.Invoke("ResetPlayerTwoLock", lockTime);
            // Hides both lock buttons and restarts the countdown.
            this.StartNewItemCount();
        }
    }

    private void PlayerTwoLockClick()
    {
        if (gameUtil.IsRunning())
        {
            audioUtil.PlaySoundEffect(SoundEffectType.VSAttack);

            this.animUtil.ShowItemAnim(lockBorder, this.imgLeft.transform.localPosition);
            GUIGameVS.player1WrongClick = true;
            this.CancelInvoke("ResetPlayerOneStatus");

            // Unlock after 3 seconds
            this.Invoke("ResetPlayerOneLock", lockTime);
            this.StartNewItemCount();
        }
    }

    private void ResetPlayerOneLock()
    {
        this.lockBorder.SetActiveRecursively(false);
        GUIGameVS.player1WrongClick = false;
    }

    private void ResetPlayerTwoLock()
    {
        this.lockBorder.SetActiveRecursively(false);
        GUIGameVS.player2WrongClick = false;
    }

    private void CountDownTime()
    {
        this.itemRemainTime = this.itemRemainTime - Time.deltaTime;

        // At zero the countdown pauses, is refilled to 20 seconds and both buttons appear; they
        // are hidden and counting resumes after lockTime, or sooner if a lock is tapped.
        if (this.itemRemainTime <= 0)
        {
            this.counting = false;
            this.itemRemainTime = 20;

            this.RandomItemPos(this.btnLockPlayer1);
            this.RandomItemPos(this.btnLockPlayer2);

            this.Invoke("StartNewItemCount", lockTime);
        }
    }

    private void RandomItemPos(GameObject item)
    {
        item.SetActiveRecursively(true);
        // Random local position within about ±170 horizontally and ±150 vertically; with int
        // arguments, Random.Range excludes the upper value.
        float x = UnityEngine.Random.Range(-170, 170);
        float y = UnityEngine.Random.Range(-150, 150);
        Vector3 v = new Vector3(x, y, item.transform.localPosition.z);
        this.animUtil.ShowItemAnim(item, v);

    }

    private void StartNewItemCount()
    {
        this.counting = true;
        this.btnLockPlayer1.SetActiveRecursively(false);
        this.btnLockPlayer2.SetActiveRecursively(false);
    }
}
