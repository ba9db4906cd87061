/*
 * Runs the race HUD. Awake wires the NGUI buttons to race start, stop, restart, resume and the
 * purchase screen. OnEnable, Start and UpdateMoney copy MoneyManager's money and multiplier into
 * labels, and pickups play tweened popups. A race starts with StartRace, which calls
 * ObjectiveManager.StartGateObjective and then RaceStart. RaceStart's coroutine pins the truck at
 * the first gate, holds the clutch through a countdown or a one-second wait, then frees it. The
 * coroutines are kept in raceCR and countdownCR so RestartRace can stop them before starting again
 * one frame later. Pause and purchase set Time.timeScale to 0, and stop, resume, restart and
 * closing purchases set it back to 1.
 */
using UnityEngine;
using System.Collections;
using Objectives;

/// <summary>
/// Handles messaging on-screen
/// </summary>
public class OnScreenMessageManager : MonoBehaviour
{
    static OnScreenMessageManager instance;

    /// <summary>
    /// Falls back to a scene search only while nothing is assigned; Awake and OnEnable also assign
    /// this, so the most recently enabled manager wins.
    /// </summary>
    public static OnScreenMessageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<OnScreenMessageManager>();
            }
            return instance;
        }
    }

    public UIButton trophyButton;
    public UILabel moneyCollectedMessage;
    public UILabel multiplierMessage;
    public UIButton startRace;
    public GameObject startRaceGO;
    public UIButton mainMenuButton;
    public UIButton stopRace, restartRace, resumeRace;
    public GameObject pausedRace;
    public UILabel countdown;
    public UILabel moneyLabel;
    public UIButton moneyButton;
    public UILabel multiplierLabel;
    public UIButton multiplierButton;
    public UILabel cameraNumberLabel;
    /// <summary>
    /// Static, so the value is shared across instances; the label is only written in OnEnable, so a
    /// change shows the next time this object is enabled.
    /// </summary>
    public static int CameraNumber
    {
        get { return cameraNumber; }
        set { cameraNumber = value; }
    }
    static int cameraNumber = 0;

    public UIButton multiplierMessageClose;
    public GameObject multiplierMessageDialog;

    void Awake()
    {
        instance = this;
        // AchievementManager.Instance is read here, so it must resolve by the time this Awake
        // runs.
        trophyButton.onClick.Add(new EventDelegate(AchievementManager.Instance.ShowAchievements));
        startRace.onClick.Add(new EventDelegate(StartRace));
        stopRace.onClick.Add(new EventDelegate(StopRace));
        restartRace.onClick.Add(new EventDelegate(RestartRace));
        resumeRace.onClick.Add(new EventDelegate(ResumeRace));

        multiplierMessageClose.onClick.Add(new EventDelegate(CloseMultiplierMessage));

        // The start button stays hidden until AskIfShouldStartRace shows it.
        startRaceGO = startRace.gameObject;
        startRace.gameObject.SetActive(false);

        moneyButton.onClick.Add(new EventDelegate(OpenIAPs));
        multiplierButton.onClick.Add(new EventDelegate(OpenIAPs));
    }

    void OnEnable()
    {
        instance = this;
        // "N00" is number format with zero decimals and group separators, e.g. 12345 shows as
        // "12,345" under an English culture.
        moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
        multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
        cameraNumberLabel.text = cameraNumber.ToString();
    }

    void Start()
    {
        // Start runs after the first OnEnable, so this plain ToString text replaces the
        // two-decimal value OnEnable wrote.
        multiplierLabel.text = MoneyManager.MoneyMultiplier.ToString();
        moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
    }

    public void ShowMultiplierMessage()
    {
        StartCoroutine(ShowMultiplierMessageIE());
    }

    IEnumerator ShowMultiplierMessageIE()
    {
        yield return new WaitForSeconds(5);
        NGUITools.SetActive(multiplierMessageDialog, true);
    }

    public void CloseMultiplierMessage()
    {
        NGUITools.SetActive(multiplierMessageDialog, false);
    }

    public void ShowStartRaceCountdown(bool isCountdownToClose = false, int time = 0, bool showCountdown = false)
    {
        StartCoroutine(ShowStartRaceCountdownCR(isCountdownToClose, time, showCountdown));
    }

    /// <summary>
    /// The clutch goes to 0 first and to 1 at the end; when isCountdownToClose is false both happen
    /// in the same frame.
    /// </summary>
    IEnumerator ShowStartRaceCountdownCR(bool isCountdownToClose = false, int time = 0, bool showCountdown = false)
    {

        TruckMainSlave.Instance.GetComponent<Drivetrain>().clutch.SetClutchPosition(0.0f);

        if (isCountdownToClose)
        {
            if (showCountdown)
                StartCoroutine(PlayCountdownSound());

            // With time = 3 and showCountdown: it shows 3, 2 and 1 one second apart, then waits
            // one more second, so the clutch returns to 1 about four seconds after the start.
            for (int i = 0; i < time; i++)
            {
                yield return new WaitForSeconds(1);
                if (showCountdown)
                    ShowCountdown(time - i);
            }
            yield return new WaitForSeconds(1);
        }
        TruckMainSlave.Instance.GetComponent<Drivetrain>().clutch.SetClutchPosition(1.0f);
        yield return 0;
    }

    public void OpenIAPs()
    {
        // WaitForSeconds uses scaled time, so every coroutine here that waits on time stalls until
        // CloseIAPs, passed as the callback, restores 1.
        Time.timeScale = 0;
        InAppPurchaseGUI.Instance.OpenIAPs(CloseIAPs);
    }

    public void CloseIAPs()
    {
        Time.timeScale = 1;
    }

    void ShowCountdown(int number)
    {
        countdown.text = number.ToString();
        countdown.GetComponent<UIPlayTween>().Play(true);
    }

    IEnumerator PlayCountdownSound()
    {
        // The countdown sound is delayed by the label's tween duration and runs beside the count
        // loop rather than in step with it.
        yield return new WaitForSeconds(countdown.GetComponent<TweenPosition>().duration);
        GameplaySounds.Instance.PlayCountdown();
    }

    void ShowCountdown(string message)
    {
        countdown.text = message;
        countdown.GetComponent<UIPlayTween>().Play(true);
    }

    public void UpdateMoney(bool shouldDelay = true)
    {
        // The delayed path refreshes both labels three scaled seconds later, after the 1.5 second
        // popup update.
        if (shouldDelay)
            StartCoroutine(DelayUpdateMoney());
        else
        {
            moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
            multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
        }
    }

    IEnumerator DelayUpdateMoney()
    {
        yield return new WaitForSeconds(3);
        moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
        multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
    }

    /// <summary>
    /// An int argument resolves to this overload, not the bool one; it only credits MoneyManager
    /// and leaves the labels alone.
    /// </summary>
    public void UpdateMoney(int moneyEarned)
    {
        MoneyManager.EarnMoney(moneyEarned);
    }

    public void GatePassed()
    {
    }

    public void GatePassed(int moneyEarned)
    {
        UpdateAndPlayMoneyCollectedAnimation(moneyEarned);
    }

    public void Collectable(int moneyEarned)
    {
        UpdateAndPlayMoneyCollectedAnimation(moneyEarned);
    }

    void UpdateAndPlayMoneyCollectedAnimation(int moneyEarned)
    {
        // resetOnPlay makes a pickup that arrives mid-animation restart the tweens from their
        // start values.
        multiplierMessage.GetComponent<UIPlayTween>().resetOnPlay = true;
        moneyCollectedMessage.GetComponent<UIPlayTween>().resetOnPlay = true;

        UpdateMoney(moneyEarned);
        // The popup first shows the raw amount; UpdateAndCalulateEarnedMoney later swaps in amount
        // times multiplier, e.g. 101 at 1.25 becomes 126.25, ceiled to 127.
        moneyCollectedMessage.text = string.Format("{0:N00}", Mathf.CeilToInt(moneyEarned));

        // The popup tween starts at the HUD label's parent plus grandparent local positions.
        moneyCollectedMessage.GetComponent<TweenPosition>().from = moneyLabel.transform.parent.localPosition +
                                                                   moneyLabel.transform.parent.parent.localPosition;
        moneyCollectedMessage.GetComponent<UIPlayTween>().Play(true);


        multiplierMessage.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
        multiplierMessage.GetComponent<TweenPosition>().from = multiplierLabel.transform.parent.localPosition +
                                                               multiplierLabel.transform.parent.parent.localPosition;
        multiplierMessage.GetComponent<UIPlayTween>().Play(true);

        StartCoroutine(UpdateAndCalulateEarnedMoney(moneyEarned));
    }

    IEnumerator UpdateAndCalulateEarnedMoney(int moneyEarned)
    {
        yield return new WaitForSeconds(1.5f);
        moneyCollectedMessage.text = string.Format("{0:N00}", Mathf.CeilToInt(moneyEarned * MoneyManager.MoneyMultiplier));
    }

    /// <summary>
    /// The exact enumerators are stored because StopCoroutine needs the same instance that was
    /// started.
    /// </summary>
    IEnumerator raceCR, countdownCR;

    public void RaceStart(bool withCountdown)
    {
        raceCR = RaceStartCR(withCountdown);
        StartCoroutine(raceCR);
    }

    IEnumerator RaceStartCR(bool withCountdown)
    {
        // Velocity is zeroed and the body made kinematic before teleporting, so no momentum
        // carries over; at least two entries in currentObjectiveGates are required.
        Rigidbody rb = TruckMainSlave.Instance.rigidbody;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = true;
        rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
        //place the truck at the first gate, facing the second
        rb.transform.position = ObjectiveManager.currentObjectiveGates[0].transform.position + Vector3.up * 3;
        rb.transform.LookAt(ObjectiveManager.currentObjectiveGates[1].transform);

        // One frame passes at the new position before physics is switched back on.
        yield return 0;

        //hold the game clutch down so the player can't move while we countdown
        TruckMainSlave.Instance.carController.isClutchHeldByGame = true;
        rb.isKinematic = false;
        Debug.Log("IsCountdown: " + withCountdown);
        // StartRace passes true for timed gates, giving the three-count, and false for challenge
        // gates, giving a plain one-second pause.
        if (withCountdown)
        {
            NGUITools.SetActive(countdown.gameObject, true);
            countdownCR = ShowStartRaceCountdownCR(true, 3, true);
            yield return StartCoroutine(countdownCR);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        //give back control
        TruckMainSlave.Instance.carController.isClutchHeldByGame = false;

        ShowCountdown("GO!");
        //release the rigidbody constraints
        rb.constraints = RigidbodyConstraints.None;
    }

    public void AskIfShouldStartRace()
    {
        //offer to start the gate objective if not currently active
        if (!ObjectiveManager.isGateObjectiveActive)
        {
            // The offer hides itself after three seconds unless StartRace hides it first.
            NGUITools.SetActive(startRace.gameObject, true);
            StartCoroutine(TurnOffStartRaceButtonCR());
            startRace.GetComponent<UIPlayTween>().Play(true);
            GameplaySounds.Instance.PlayRollIntoObjective(1f);
        }
    }

    IEnumerator TurnOffStartRaceButtonCR()
    {
        yield return new WaitForSeconds(3f);
        NGUITools.SetActive(startRace.gameObject, false);
    }

    public void StartRace()
    {
        NGUITools.SetActive(startRace.gameObject, false);
        NGUITools.SetActive(mainMenuButton.gameObject, false);

        GameplaySounds.Instance.PlayGoButton();

        Debug.Log("Gate Type: " + ObjectiveManager.gateHit.gateType + " , " + ObjectiveManager.gateHit.GateID);
        // Only timed and challenge gates start a race; any other gateType just hides the buttons
        // and plays the sound.
        if (ObjectiveManager.gateHit.gateType == ObjectiveType.TimedGate)
        {
            ObjectiveManager.StartGateObjective();

            Debug.Log("Timed");
            RaceStart(true);
        }
        else if (ObjectiveManager.gateHit.gateType == ObjectiveType.ChallengeGate)
        {
            ObjectiveManager.StartGateObjective();

            Debug.Log("Chal");
            RaceStart(false);
        }
    }

    public void PausedRace()
    {
        pausedRace.GetComponent<UIOnScreenControlTransitions>().Show();
        Time.timeScale = 0;
    }

    public void RestartRace()
    {
        // The objective is ended and both coroutines stopped before the restart, so a pending
        // countdown cannot release the clutch into the new run.
        ObjectiveManager.EndGateObjective(false);

        NGUITools.SetActive(countdown.gameObject, false);
        if (raceCR != null) StopCoroutine(raceCR);
        if (countdownCR != null) StopCoroutine(countdownCR);
        // StartRace is deferred one frame and reads ObjectiveManager.gateHit again, so the restart
        // uses whichever gate was last hit.
        StartCoroutine(StartRaceIE());
        pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();
        Time.timeScale = 1;
    }

    IEnumerator StartRaceIE()
    {
        yield return 0;
        StartRace();
    }

    public void StopRace()
    {
        NGUITools.SetActive(countdown.gameObject, false);
        ObjectiveManager.EndGateObjective(false);
        pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();
        NGUITools.SetActive(mainMenuButton.gameObject, true);

        //disengage ebrake
        EBrakebutton.isEbrakeEngaged = false;

        Time.timeScale = 1;
    }

    public void ResumeRace()
    {
        pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();
        Time.timeScale = 1;
    }

    void OnApplicationPause() { }
}
