/*
 * A base for a consumable, timed skill. Subclasses supply storage for count and level, prices and
 * per-level durations. The static onSkillUpdated delegate fans out to every live skill, and each
 * one reloads its state from storage. Activate spends a charge and sets an end time. Update then
 * drives animators, the powerbar and OnInvoking until expiry. After the last charge is spent, a
 * cooldown of ZERO_SKILLS_REUSE_DELAY seconds runs before onUnblock. With no charges, the skill
 * still runs in a no-boost mode with MIN_DURATION and a bar capped at MIN_POWERBAR.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Events;
using HeavyDutyInspector;
using Project.Template;

public abstract class Skill : MonoBehaviour
{
    public delegate void OnUpdatedSkill();

    /// <summary>
    /// Each instance joins in Start and leaves in OnDestroy. Invoking it makes every skill reload
    /// its level, count and visibility.
    /// </summary>
    public static OnUpdatedSkill onSkillUpdated;

    public Text counter;

    [ComponentSelection]
    public Image powerbar;

    public Animator[] playerAnimators;

    public UnityEvent onActivate;
    public UnityEvent onDeactivate;
    public UnityEvent onDeactivateLast;
    public UnityEvent onUnblock;
    [Space]
    public bool forceActive;

    public UnityEvent update;

    public UnityEvent onBuy;
    public UnityEvent onMaxLevel;

    private int level = 1;

    private bool isActive = false;
    private bool isCooldown = false;
    private float endTime = 0f;

    protected bool isNoBoosts = false;
    protected float startTime = 0f;


    protected const float MIN_POWERBAR = 0.2f;
    protected const float MIN_DURATION = 1.5f;
    protected const float ZERO_SKILLS_REUSE_DELAY = 3f;

    public int Count { get; set; }
    public int Level { get { return level; } }
    public bool IsActive { get { return isActive; } }

    protected abstract int LoadCount();
    protected abstract void SaveCount(int count);
    protected abstract void SaveLevel();
    protected abstract int LevelUpPrice();
    protected abstract float NextLevelDurationUpgrade();
    protected abstract int GetLevel_private();
    protected abstract bool IsAvailable_private();
    protected abstract List<float> GetDurations_private();

    protected virtual void Start()
    {
        bool animatorsAreNotNull = true;
        foreach (Animator playerAnimator in playerAnimators)
        {
            if (playerAnimator == null)
            {
                animatorsAreNotNull = false;
                break;
            }
        }
        // Null animators are reported only for skills that drive an animator variable.
        if (GetAnimatorVariable() != null && !animatorsAreNotNull)
        {
            gameObject.LogError("Player Animator is null");
        }

        onSkillUpdated += OnSkillUpdatedListener;
        // This is called once directly so the skill loads its stored state before the first
        // update.
        OnSkillUpdatedListener();

        if (update != null)
        {
            update.Invoke();
        }
        // A negative price means the top level, so onMaxLevel also fires on start for a skill that
        // is already maxed.
        if (LevelUpPrice() < 0)
        {
            if (onMaxLevel != null)
            {
                onMaxLevel.Invoke();
            }
        }
    }

    protected float GetTime()
    {
        // Powerbar elapsed time uses this unscaled clock, while endTime and expiry use scaled
        // Time.time.
        return Time.unscaledTime;
    }

    protected float GetDuration()
    {
        if (isNoBoosts)
        {
            // In no-boost mode the level is ignored. Example: durations {1,2,3} at level 5 give
            // index min(2,4)=2 and 3 seconds, unless no boost applies.
            return MIN_DURATION;
        }
        var durations = GetDurations_private();
        // Levels start at 1, so level 1 uses the first duration; clamped to the last entry.
        int index = Mathf.Min(durations.Count - 1, level - 1);
        return durations[index];
    }

    protected virtual string GetAnimatorVariable()
    {
        return null;
    }

    protected virtual void OnActivated() { }

    protected virtual void OnInvoking(float precent) { }

    public void SaveCurrentCount()
    {
        SaveCount(Count);
    }

    // Улучшит умение
    public virtual void BuyNextLevel()
    {
        int price = LevelUpPrice();
        // A price below zero means no further level, and too few coins does nothing, with no
        // callback.
        if (price >= 0)
        {
            if (Wallet.Coins >= price)
            {
                Wallet.AddCoins(-price);
                level += 1;
                // The level is saved before the broadcast, because every listener, this one too,
                // reads the level back from storage, and an unsaved increment would be
                // overwritten.
                SaveLevel();
                onSkillUpdated();
                if (onBuy != null)
                {
                    onBuy.Invoke();
                }
                if (update != null)
                {
                    update.Invoke();
                }
                if (LevelUpPrice() < 0)
                {
                    if (onMaxLevel != null)
                    {
                        onMaxLevel.Invoke();
                    }
                }
            }
        }
    }

    public void SetLevelText(Text text)
    {
        text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_LEVEL"), Level);
    }

    public void SetLevelUpDescriptionText(Text text)
    {
        float duration = NextLevelDurationUpgrade();
        // A positive duration gain means a next level exists. Otherwise the max-level text is
        // shown.
        if (duration > 0)
        {
            text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_UPDATE_DESCRIPTION"), Level + 1);
        }
        else
        {
            text.text = LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_MAX");
        }
    }

    public void SetLevelUpInfoText(Text text)
    {
        float duration = NextLevelDurationUpgrade();
        if (duration > 0)
        {
            text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_UPDATE_INFO"), duration);
        }
        else
        {
            text.text = LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_MAX");
        }
    }

    public void SetLevelUpPriceText(Text text)
    {
        int price = LevelUpPrice();
        if (price >= 0)
        {
            text.text = TextUtils.Coins(price);
        }
        else
        {
            text.text = LocalizationManager.GetTermTranslation("UI_DIALOG_SHOP_SKILL_MAX");
        }
    }

    public void SetReceivedText(Text text)
    {
        text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_SKILL_UPDATE"), Level);
    }

    protected virtual void Update()
    {
        if (IsActive)
        {
            if (GetAnimatorVariable() != null)
            {
                foreach (Animator playerAnimator in playerAnimators)
                {
                    if (playerAnimator != null)
                    {
                        // The animator receives the seconds remaining, which can be slightly
                        // negative on the expiry frame.
                        playerAnimator.SetFloat(GetAnimatorVariable(), endTime - Time.time);
                    }
                }
            }
            // durationLeft is in fact the elapsed time. Example: duration 3 with 2 seconds left
            // gives 1, and precent is 1/3. An elapsed time of exactly 0 reports 1.
            float durationLeft = Mathf.Max(0, GetDuration() - (endTime - Time.time));
            float precent = durationLeft == 0 ? 1 : durationLeft / GetDuration();
            OnInvoking(precent);

            if (powerbar)
            {
                float invokingTime = GetTime() - startTime;
                if (isNoBoosts)
                {
                    // A no-boost bar drains from MIN_POWERBAR to 0. Example: duration 1.5 after
                    // 0.75 seconds gives 0.2 - 0.1 = 0.1.
                    powerbar.fillAmount = MIN_POWERBAR - MIN_POWERBAR * (invokingTime / GetDuration());
                }
                else
                {
                    powerbar.fillAmount = 1f - (invokingTime / GetDuration());
                }
            }

            if (endTime <= Time.time)
            {
                isActive = false;
                if (onDeactivate != null)
                {
                    onDeactivate.Invoke();
                }
                // Once the last charge is spent, the skill blocks reuse until the cooldown below
                // ends.
                if (Count <= 0)
                {
                    isCooldown = true;
                    if (onDeactivateLast != null)
                    {
                        onDeactivateLast.Invoke();
                    }
                }
                // This sets the mode the next activation will start with.
                isNoBoosts = (Count == 0);
            }
        }
        else
        {
            if (powerbar)
            {
                float target = GetTargetPowerbar();
                // While idle, the bar eases toward full, or MIN_POWERBAR with no charges, by a
                // fraction of 3 per second of the remaining gap.
                powerbar.fillAmount = Mathf.Lerp(powerbar.fillAmount, target, Time.deltaTime * 3f);
            }
            // The cooldown ends ZERO_SKILLS_REUSE_DELAY seconds after the last expiry.
            if (isCooldown && (endTime + ZERO_SKILLS_REUSE_DELAY) <= Time.time)
            {
                isCooldown = false;
                if (onUnblock != null)
                {
                    onUnblock.Invoke();
                }
            }
        }
    }

    private float GetTargetPowerbar()
    {
        return isNoBoosts ? MIN_POWERBAR : 1f;
    }

    private void OnSkillUpdatedListener()
    {
        level = GetLevel_private();
        Count = LoadCount();
        // This can deactivate the skill's own GameObject when it is unavailable, unless
        // forceActive is set.
        gameObject.SetActive(IsAvailable_private() || forceActive);
        isNoBoosts = (Count == 0);
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (powerbar)
        {
            powerbar.fillAmount = GetTargetPowerbar();
        }
        if (counter)
        {
            counter.text = "" + Count;
        }
    }

    public void Activate()
    {
        if (!IsActive && !isCooldown)
        {
            isActive = true;
            // GetDuration here reads isNoBoosts as the last load or expiry left it, before the
            // next line recomputes it.
            endTime = Time.time + GetDuration();
            // The mode is fixed before the charge is taken, so activating with 1 charge runs fully
            // and activating with 0 runs in no-boost mode.
            isNoBoosts = (Count == 0);
            // Count never goes below zero, and the result is saved straight away.
            Count = Mathf.Max(0, Count - 1);
            startTime = GetTime();
            UpdateUI();
            OnActivated();
            if (onActivate != null)
            {
                onActivate.Invoke();
            }
            SaveCurrentCount();
        }
    }

    protected virtual void OnDestroy()
    {
        onSkillUpdated -= OnSkillUpdatedListener;
    }
}
