/*
 * Lets the current golfer redo their last recorded shot, either for free or for coins. A mulligan
 * is free when the coin price is zero or the golfer has used fewer mulligans on the course than
 * the per-course limit. CanUse adds a per-hole limit, requires a recorded shot, and blocks use
 * during any tutorial except the active mulligan step. Use closes the button's window, checks
 * CanUse again, and starts DelayedActivate either at once (free) or from the callback passed to
 * the coin transaction (paid). DelayedActivate removes the shot from the turn recorder, then
 * either resets the ball to its starting placement or puts it back at its last position.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Mulligan : Powerup
{
    /// <summary>
    /// Coin price of a paid mulligan; setting it to 0 makes FreeMulliganAvailable return true for
    /// any non-null golfer.
    /// </summary>
    public static int CoinsToUse = 25;
    /// <summary>
    /// A negative value removes the per-hole limit in CanUse, and DelayedActivate only disables the
    /// button when the value is positive.
    /// </summary>
    public static int MULLIGAN_PER_HOLE_LIMIT = 1;
    /// <summary>
    /// With 1, the first mulligan on a course is free and each later one costs CoinsToUse.
    /// </summary>
    private const int FREE_MULLIGANS_PER_COURSE_LIMIT = 1;
    public TutorialMessageParameters[] afterUseTutorialMessage;
    /// <summary>
    /// Set on enable and cleared on disable, so SetActiveButtonStatic does nothing while no
    /// Mulligan is enabled.
    /// </summary>
    static Mulligan instance;

    void OnEnable()
    {
        instance = this;
    }

    public override void OnDisable()
    {
        instance = null;
        base.OnDisable();
    }

    /// <summary>
    /// A null golfer never gets a free mulligan. With the limit at 1, a course count of 0 gives
    /// true and a count of 1 gives false.
    /// </summary>
    public static bool FreeMulliganAvailable(Golfer owner)
    {
        if (owner == null)
            return false;
        
        if (CoinsToUse == 0)
            return true;

        int c = owner.GetMulliganCountOnCourse();
        if (c < FREE_MULLIGANS_PER_COURSE_LIMIT)
        {
            return true;
        }
        return false;
    }

    public static bool FreeMulliganAvailable()
    {
        Golfer owner = Golfer.GetCurrentGolfer();

        return FreeMulliganAvailable(owner);
    }

    public override bool IsFreePowerUpAvaliable()
    {
        return FreeMulliganAvailable();
    }

    /// <summary>
    /// Returns 0 while a free mulligan is available, otherwise CoinsToUse.
    /// </summary>
    public override int GetCost()
    {
        if (FreeMulliganAvailable())
            return 0;

        return CoinsToUse;
    }

    public override string GetName()
    {
        return "Redo Shot?";
    }

    /// <summary>
    /// With a per-hole limit of 1, a golfer who already used one mulligan on this hole gets false.
    /// A recorded shot must exist before there is anything to redo.
    /// </summary>
    public override bool CanUse()
    {
        if (TutorialActivator.IsPowerPuttTutorialActive())
        {
            return false;
        }

        Golfer golfer = Golfer.GetCurrentGolfer();
        int c = golfer.GetMulliganCountOnCurrentHole();
        return
            (MULLIGAN_PER_HOLE_LIMIT < 0 || c < MULLIGAN_PER_HOLE_LIMIT)
                && golfer.turnRecorder.HasRecordedShot(false)
                    && (!TutorialActivator.IsTutorial() || (TutorialActivator.IsMulliganTutorialActive() && TutorialActivator.IsMulliganButtonActive()
            ));
    }

    /// <summary>
    /// The window is toggled before the CanUse check, so it closes even when the mulligan is
    /// refused.
    /// </summary>
    public void Use()
    {
        // first, toggle the popup function closed.
        hudButton.ToggleWindow();

        if (CanUse())
        {
            Golfer golfer = Golfer.GetCurrentGolfer();


            // The free path marks the hole-end event as a free mulligan. The paid path starts the
            // coroutine only from the transaction callback.
            if (FreeMulliganAvailable())
            {
                //Flurry redo  with free powerup event
                GolfFlowController.GetGameState().State.EventHoleEnd().MulliganFree = true;
                FlurryHelper.SendMulliganFreeUsed();
                StartCoroutine(DelayedActivate(golfer));

            }
            else
            {
                Cymetec.PlayerBag.AttemptCoinTransaction(CoinsToUse, "Mulligan", delegate ()
                   {
                       StartCoroutine(DelayedActivate(golfer));
                       //Flurry redo  with paid powerup event
                       FlurryHelper.SendMulliganPaidUsed();

                   }, false);
            }

        }
    }

    /// <summary>
    /// Hides hints and the free badge and marks the mulligan as used. It then removes the recorded
    /// shot and restores the ball, waiting a fixed update first so the shot recorded before
    /// activation can be removed cleanly.
    /// </summary>
    IEnumerator DelayedActivate(Golfer golfer)
    {

        HideHint();

        hudButton.freeBadge.enabled = false;

        GolfFlowController.GetGameState().State.EventHoleEnd().MulliganUsed = true;

        powerupDefinition.SpawnCallout();

        // Hide tutorial, also send FirstGame event
        if (TutorialActivator.IsMulliganTutorialActive())
        {
            TutorialMessageManager.HideMessage(null, false, true);
            // Save first game status
            Cymetec.Bridge.SendAnalyticsEvent("TutorialHole4-DoOver", new Dictionary<string, object>());
        }

        // we gotta wait here, cuz the shot recorded before the powerup's activation needs to be cleanly removed
        int mulligansUsedThisHole = golfer.turnRecorder.GetMullganCountOnCurrentHole() + 1;
        // One is added because this use is not yet in the recorder. With a limit of 1 and a count
        // of 0, the total is 1, so the button is disabled.
        if (MULLIGAN_PER_HOLE_LIMIT > 0
                && mulligansUsedThisHole >= MULLIGAN_PER_HOLE_LIMIT
                && hudButton != null)
        {
            hudButton.DisableButton();
        }

        // A single-shot replay still running would act on the shot that is about to be removed.
        if (TurnReplayer.IsReplayingSingleShot())
        {
            golfer.turnReplayer.CancelSingleShotReplay();
        }

        yield return new WaitForFixedUpdate();

        // Read before MulliganShot changes the recorder, so the else branch can return the ball to
        // this position.
        Vector3 lastPosition = golfer.turnRecorder.LastPosition;

        golfer.turnRecorder.MulliganShot();
        // Sums mulligans over every hole this player has, and the total is sent with the game-wide
        // achievement.
        int totalMulligans = 0;
        List<GolfHole> holes = GolfFlowController.GetGameState().GetAllGolfHolesOfPlayer(golfer.GolfPlayer);
        for (int i = 0; i < holes.Count; i++)
        {
            totalMulligans += holes[i].GetTotalMulliganCount();
        }

        // Achievement
        AchievementHelper.AwardAchievement("Mulligan", 1);
        AchievementHelper.AwardAchievement("MulliganGame", totalMulligans);

        golfer.Ball.SendMessage("OnMulligan");
        golfer.Ball.StopSimulating();

        // With no strokes left after the removal, the ball goes back to its starting placement;
        // otherwise it reappears at the last position with a spawn effect.
        if (golfer.turnRecorder.GetTotalStrokes(false) == 0)
        {
            golfer.Ball.Hide();
            golfer.GolfSwingInput.Disable();

            yield return new WaitForSeconds(1.0f);

            if (TutorialActivator.IsMulliganTutorialActive() && afterUseTutorialMessage != null)
            {
                // Each message waits until the previous one is dismissed, checking once per frame.
                for (int i = 0; i < afterUseTutorialMessage.Length; ++i)
                {
                    TutorialMessageManager.ShowMessage(afterUseTutorialMessage[i]);

                    while (TutorialMessageManager.IsCurrentlyDisplayingMessage())
                    {
                        yield return null;
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }

            golfer.Ball.Show();
            golfer.Ball.ResetBall();
            BallPlacement.ResetPlacement();

        }
        else
        {
            golfer.Ball.Hide();
            golfer.Ball.SetPosition(lastPosition);
            golfer.GolfSwingInput.Disable();


            yield return new WaitForSeconds(1.0f);

            if (TutorialActivator.IsMulliganTutorialActive() && afterUseTutorialMessage != null)
            {
                for (int i = 0; i < afterUseTutorialMessage.Length; ++i)
                {
                    TutorialMessageManager.ShowMessage(afterUseTutorialMessage[i]);

                    while (TutorialMessageManager.IsCurrentlyDisplayingMessage())
                    {
                        yield return null;
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }

            golfer.GolfSwingInput.ResetGolfInput();
            golfer.Ball.Show();
            golfer.Ball.CreateSpawnEffect();
        }

        if (TutorialActivator.IsMulliganTutorialActive())
        {
            TutorialActivator.DeactivateMulliganTutorial();
        }

        // Restores the badge that was disabled at the start of the coroutine.
        hudButton.SetFreeBadge();

    }

    public void OnPlayerActivated(Golfer activePlayer)
    {
        this.SetActiveButton();
    }

    public static void SetActiveButtonStatic()
    {
        if (instance != null)
            instance.SetActiveButton();
    }

    /// <summary>
    /// Forwards the hint only when it can be used and no power-putt tutorial is active or pending.
    /// MulliganHelpShown is set only when the hint is actually forwarded.
    /// </summary>
    protected override void OnShowHintInternal(PowerupDefinition.PowerupHintWhen hintWhen, bool help, bool extraHelp, bool showWindow)
    {
        if (hintWhen == this.powerupDefinition.hintWhen)
        {
            if (!CanUse())
                return;

            if (TutorialActivator.IsPowerPuttTutorialActive() || TutorialActivator.IsPowerPuttTutorialPending())
                return;

            base.OnShowHintInternal(hintWhen, help, extraHelp, showWindow);

            // save the flurry event
            GolfFlowController.GetGameState().State.EventHoleEnd().MulliganHelpShown = true;

        }
    }
}
