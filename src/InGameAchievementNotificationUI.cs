/*
 * Builds and plays the popup for achievements, filled in from an Achievement: title over several
 * lines, goal or daily styling, and a completed, percentage or coin-reward state. Completion
 * events from the achievements manager trigger ShowAchievementPopup, which fills it as completed,
 * plays a sound and slides it on. DisplayAchievement also chooses the completed and incomplete
 * icons that SpawnCompletedEffect uses afterwards, so it must run first.
 */
using UnityEngine;
using Cymetec.V4;
using System;

public class InGameAchievementNotificationUI : MonoBehaviour
{
    public TextMesh uiHeading, uiHeadingShadow;
    /*
     * If a name is exceptionally long it is word wrapped across the lines
     * The last line contains any words that cannot be word wrapped into the previous lines
     */
    public TextMesh[] uiAchievementTitle;

    public Animation animationNode;
    public AudioClip awardSound;
    public SlideOnOff slideOnOff;

    public Renderer starCompletedIcon, starIncompleteIcon, coinCompletedIcon, coinIncompleteIcon;
    public GameObject completedEffectPrefab;
    public Transform  completedEffectSpawnLocation;
    private Renderer completedIcon, incompleteIcon;

    public Renderer backgroundOpaque, backgroundTransparent;
    public Material normalGoalBackgroundOpaque, normalGoalBackgroundTransparent, dailyGoalBackgroundOpaque, dailyGoalBackgroundTransparent;

    public TextMesh percentageText;
    public TextMesh coinsValueText;
    public TextMesh coinsText;
    private float textTitleWidth = 0.81f;
    
    string animationName = string.Empty;

    void Awake()
    {
        animationName = animationNode.clip.name;
    }

    // Start, once the bridge that the achievements manager listens to is up.
    void Start()
    {
        AchievementsManager.SharedManager().OnAchievementCompleted += ShowAchievementPopup;
    }

    public void ShowHeading(bool show)
    {
        if (uiHeading != null)
            uiHeading.renderer.enabled = show;
        if (uiHeadingShadow != null)
            uiHeadingShadow.renderer.enabled = show;
    }

    /// <summary>
    /// Adds the unplayed part of the current run to one full length per queued popup; a 3 second
    /// clip at 1 second, with 2 queued, gives 2 plus 6, 8 seconds.
    /// </summary>
    public float GetDisplayTimeLeft(int countLeft)
    {

        float secondsToDisplay = 0.0f;

        AnimationState this_node = animationNode[animationName] ;

        if(this_node == null)
        {
            return 0;
        }

        if(this.animationNode.isPlaying)
        {
            secondsToDisplay += (this_node.length - this_node.time);
        }

        secondsToDisplay += (countLeft * this_node.length);

        return secondsToDisplay;

        
    }

    public void ShowAchievementPopup(Achievement achievement)
    {
        DisplayAchievement(achievement, true);
        audio.PlayOneShot(awardSound, AudioListener.volume);
        this.slideOnOff.automaticSlideOff = true;
        this.slideOnOff.SlideOn();
    }

    public void DisplayAchievement(Achievement achievement, bool displayAsComplete)
    {
        string TitleSplit = achievement.Title;

        // Each line but the last is clipped at spaces to fit the title width and the placed
        // characters are cut from the rest, which relies on the clipped text being a prefix of it.
        // The last line takes whatever remains, and a null title blanks every line.
        for(int x = 0; x < uiAchievementTitle.Length; x++)
        {
            if(TitleSplit == null)
            {
                uiAchievementTitle[x].text = string.Empty;
                continue;
            }

            if(x >= uiAchievementTitle.Length - 1 || TitleSplit == string.Empty )
            {
                uiAchievementTitle[x].text = TitleSplit;
            }
            else
            {
           		PlayerNameDisplay.CheckAndClipTextToFit(uiAchievementTitle[x], TitleSplit, textTitleWidth, string.Empty, true, ' ');
            }

            // Remove the characters that have already been placed onto the previous line
            // along with the following whitespace character
            TitleSplit = TitleSplit.Substring(uiAchievementTitle[x].text.Length).TrimStart(new char[] { ' ' });

        }

        starCompletedIcon.enabled = false;
        starIncompleteIcon.enabled = false;
        coinCompletedIcon.enabled = false;
        coinIncompleteIcon.enabled = false;

        bool isDaily = (achievement.Scope == AchievementScope.Daily);
        if (isDaily)
        {
            completedIcon = coinCompletedIcon;
            incompleteIcon = coinIncompleteIcon;
            backgroundOpaque.sharedMaterial = dailyGoalBackgroundOpaque;
            backgroundTransparent.sharedMaterial = dailyGoalBackgroundTransparent;
            
            // Minutes to expiry are floored at 1, and from 60 up whole hours are shown, truncated:
            // 125 minutes reads 2 hours left, 61 reads 1 hour left.
            DateTime expiryDate = achievement.ValidToDateInLocalTime();
            int totalMinutes = (int)((expiryDate - DateTime.Now.ToLocalTime()).TotalMinutes);

            if (totalMinutes < 1)
            {
                totalMinutes = 1;
            }

            int hoursOrMins = totalMinutes;
            string hoursOrMinString = " minutes left";
            if (totalMinutes == 1)
            {
                hoursOrMinString = " minute left";
            }

            if (totalMinutes >= 60)
            {
                hoursOrMins = totalMinutes / 60;
                hoursOrMinString = " hours left";
                if (hoursOrMins == 1)
                {
                    hoursOrMinString = " hour left";
                }
            }

            uiHeading.text = uiHeadingShadow.text = "Daily - " + hoursOrMins.ToString() + hoursOrMinString;
            uiHeadingShadow.renderer.enabled = true;
            uiHeading.renderer.enabled = true;
        }
        else
        {
            uiHeadingShadow.renderer.enabled = false;
            uiHeading.renderer.enabled = false;

            completedIcon = starCompletedIcon;
            incompleteIcon = starIncompleteIcon;
            backgroundOpaque.sharedMaterial = normalGoalBackgroundOpaque;
            backgroundTransparent.sharedMaterial = normalGoalBackgroundTransparent;
            ShowHeading(false);
        }

        // Completed popups show only the completed icon; incomplete daily ones show the coin
        // reward, and other goals show a percentage only once progress is above zero.
        if (displayAsComplete)
        {
            completedIcon.enabled = true;
            percentageText.renderer.enabled = false;
            coinsText.renderer.enabled = false;
            coinsValueText.renderer.enabled = false;
        }
        else
        {
            incompleteIcon.enabled = true;
            if (isDaily)
            {
                percentageText.renderer.enabled = false;
                coinsText.renderer.enabled = true;
                coinsValueText.renderer.enabled = true;
                coinsValueText.text = achievement.RewardQuantity.ToString();
            }
            else
            {
                if (achievement.MetricProgress > 0)
                {
                    percentageText.renderer.enabled = true;
                    coinsText.renderer.enabled = false;
                    coinsValueText.renderer.enabled = false;
                    // Partial progress shows 1 to 99 percent, so it never reads 0 or 100. Any
                    // status other than Incomplete forces 100.
                    float pctAsDecimal = (float)achievement.MetricProgress / (float)achievement.MetricQuantity;
                    // For 3 of 200, 0.015 times 100 truncates to 1; for 199 of 200 it gives 99.
                    int pct = (int)(pctAsDecimal * 100);
                    pct = Mathf.Clamp(pct, 1, 99);
                    if(achievement.Status != AchievementStatus.Incomplete)
                    {
                        pct = 100;
                    }
                    percentageText.text = pct + "%";
                }
                else
                {
                    percentageText.renderer.enabled = false;
                    coinsText.renderer.enabled = false;
                    coinsValueText.renderer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Switches to the completed icon and hides the percentage, using the icons chosen by the last
    /// DisplayAchievement.
    /// </summary>
    public void SpawnCompletedEffect()
    {
        ObjectPoolManager.InstantiatePooled(completedEffectPrefab, completedEffectSpawnLocation.position, completedEffectSpawnLocation.rotation);
        completedIcon.enabled = true;
        incompleteIcon.enabled = false;
        percentageText.renderer.enabled = false;
    }
}
