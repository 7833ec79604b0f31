/*
 * Drives the level objective panel from the requestObjectiveScreen event. Each request opens the
 * panel, clears the mask's listeners, then sets it up for Start, End or Death: objective texts
 * (star award texts normally, score in survival mode), earned stars at End, a Spine animation, and
 * a pointer-down callback on the mask. Any other state just hides it again. Each callback closes
 * the panel and moves the game on: Start restores game speed and the HUD, End adds stars and asks
 * for a reward, Death unpauses and fails the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using System.Collections.Generic;
using PofyTools;

public class ObjectiveScreenView : PofyTools.Panel {
    public enum State {Close,Start,Death,End,Pause}
    [Header("Objectives")]
    public Text objective1;
    public Text objective2, objective3;

    [Header("Stars")]
    public Image    star1;
    public Image star2, star3;

    [Header("Mask")]
    public EventTrigger maskTrigger;

    [Header("Spine Animation")]
    private SkeletonGraphic skeletonGraphics;

    public float waitAtEnd = 0.5f; // delay displaying stars
    
    // Stars
    private int _stars;

    /// <summary>
    /// The handler is attached only when base.Subscribe returns true; Unsubscribe uses the same
    /// gate.
    /// </summary>
    public override bool Subscribe() {
        if(base.Subscribe()) {
            GlobalEventManager.Events.requestObjectiveScreen += OnObjectiveScreenRequest;
            return true;
        }
        return false;
    }

    public override bool Unsubscribe() {
        if(base.Unsubscribe()) {
            GlobalEventManager.Events.requestObjectiveScreen -= OnObjectiveScreenRequest;
            return true;
        }
        return false;
    }

    private void OnObjectiveScreenRequest(State newState) {
        Open();
        EventManager.PostEvent(EventManager.EType.SCORE_SCREEN_APPEAR, this);
        // Without clearing, a Start request followed by End would leave both OnStartCallback and
        // OnEndCallback firing on one press.
        maskTrigger.triggers.Clear();
        if(newState == State.End) {
            Level.current.isFinshed = true;
            Level.current.check_level_time();
            GlobalEventManager.Events.levelTimeStopped();
            // CheckStars runs before the saved per-level star flags are read below.
            LevelLogic.instance.CheckStars();

            // Counts earned stars, 0 to 3. Survival mode earns none here.
            _stars = 0;
            // Each stars[i] entry matches starAwards[i]; a value above zero sets the filled sprite
            // and counts. With saved stars {1, 0, 1}, star1 and star3 change and _stars ends at 2.
            if (PersistantData.Data.gameMode != GameMode.SURVIVAL)
            {
                StarAwardDescriptor starAward;

                // Apply stars to objective text and star UI
                starAward = Level.current.levelDescriptor.starAwards[0];
                objective1.text = starAward.displayText;
                if (PersistantData.Data.levels[Level.current.levelDescriptor.name].stars[0] > 0)
                {
                    star1.sprite = UIResourceManager.Resources.ui["star"];
                    _stars++;
                }

                starAward = Level.current.levelDescriptor.starAwards[1];
                objective2.text = starAward.displayText;
                if (PersistantData.Data.levels[Level.current.levelDescriptor.name].stars[1] > 0)
                {
                    star2.sprite = UIResourceManager.Resources.ui["star"];
                    _stars++;
                }

                starAward = Level.current.levelDescriptor.starAwards[2];
                objective3.text = starAward.displayText;
                if (PersistantData.Data.levels[Level.current.levelDescriptor.name].stars[2] > 0)
                {
                    star3.sprite = UIResourceManager.Resources.ui["star"];
                    _stars++;
                }

            } else
            {
                // Survival layout: objective1 holds the mode label, objective2 the localized score
                // label (no colon in this branch), objective3 the saved score.
                string scoreText = Locales.get("SCORE");
                objective2.text = scoreText;
                objective3.text = PersistantData.Data.score.ToString();
                objective1.text = "Survival Mode";

            }

            // Hide objectives and stars and display when animation 
            objective1.enabled = false;
            objective2.enabled = false;
            objective3.enabled = false;
            star1.enabled = false;
            star2.enabled = false;
            star3.enabled = false;

            // DisplayEnd re-enables the hidden texts and stars after waitAtEnd seconds;
            // WaitForSeconds uses scaled time, so the delay does not advance while Time.timeScale
            // is 0.
            StartCoroutine(DisplayEnd());

            // Add event callback
            maskTrigger.AddEventTriggerListener(EventTriggerType.PointerDown,OnEndCallback);

            Audio.stop_music();
            // Game input is switched off here; only the End branch does this.
            GlobalEventManager.Events.toggleInput(false);

            // Trigger animation
            if (skeletonGraphics != null)
                skeletonGraphics.AnimationState.SetAnimation(0, "state2_EndLevel", false);
        } else if(newState == State.Start) {
            // Start only fills the objective texts; star images are left as they are.
            maskTrigger.AddEventTriggerListener(EventTriggerType.PointerDown,OnStartCallback);
            if (PersistantData.Data.gameMode != GameMode.SURVIVAL)
            {
                objective1.text = Level.current.levelDescriptor.starAwards[0].displayText;
                objective2.text = Level.current.levelDescriptor.starAwards[1].displayText;
                objective3.text = Level.current.levelDescriptor.starAwards[2].displayText;
            } else
            {

                string scoreText = Locales.get("SCORE");
                objective2.text = scoreText + ":";
                objective3.text = PersistantData.Data.score.ToString();
                objective1.text = "Survival Mode";
            }

            // Trigger animation
            if (skeletonGraphics != null)
                skeletonGraphics.AnimationState.SetAnimation(0, "state1_StartLevel", false);
        } else if(newState == State.Death) {
            maskTrigger.AddEventTriggerListener(EventTriggerType.PointerDown,OnDeathCallback);
            if (PersistantData.Data.gameMode != GameMode.SURVIVAL) {
                objective1.text = "FAILED!";
                objective1.color = Color.red;

                objective2.text = "FAILED!";
                objective2.color = Color.red;

                objective3.text = "FAILED!";
                objective3.color = Color.red;
            } else {
                string scoreText = Locales.get("SCORE");
                objective2.text =  scoreText + ":";
                objective3.text = PersistantData.Data.score.ToString();
                objective1.text = "Survival Mode";
            }
            // Trigger animation
            if (skeletonGraphics != null)
                skeletonGraphics.AnimationState.SetAnimation(0, "state3_Dead", false);
            Audio.play("LoseScreen");
        } else {
            // Close, Pause and any other value end up here, after Open and the SCORE_SCREEN_APPEAR
            // event have already run.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// If Close runs before the delay ends, StopAllCoroutines cancels this and the items stay
    /// disabled.
    /// </summary>
    IEnumerator DisplayEnd() {
        yield return new WaitForSeconds(waitAtEnd);
        objective1.enabled = true;
        objective2.enabled = true;
        objective3.enabled = true;
        star1.enabled = true;
        star2.enabled = true;
        star3.enabled = true;
    }

    public void OnStartCallback(BaseEventData data) {
        Close();
        GlobalEventManager.Events.requestHUDToggle(true);
        Time.timeScale = 1f;

    }

    public void OnEndCallback(BaseEventData data) {
        PersistantData.Data.allStars += _stars;
        Close();
        // The reward tier is one above the stars earned, so 0 stars gives 1 and 3 stars gives 4.
        RewardController.Rewards.GenerateLevelReward(Level.current.levelDescriptor.rewards, _stars + 1);
    }

    public void OnDeathCallback(BaseEventData data) {
        Close();
        Level.current.paused = false;
        LevelLogic.instance.level_failed();
    }

    public override void Close() {
        // Does not call base.Close; it stops coroutines, posts SCORE_SCREEN_CLOSED, deactivates
        // the object and raises endScreenClosed.
        StopAllCoroutines();
        EventManager.PostEvent(EventManager.EType.SCORE_SCREEN_CLOSED, this);
        gameObject.SetActive(false);
        GlobalEventManager.Events.endScreenClosed();
    }

    public override void Open() {
        base.Open();
        // The private field is filled lazily on first open; the animation calls above still check
        // for null in case no child has a SkeletonGraphic.
        if(skeletonGraphics == null) {
            skeletonGraphics = GetComponentInChildren<SkeletonGraphic>();
        }
    }

}
