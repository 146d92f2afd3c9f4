/*
 * Drives a menu TV character's animator from persistent PlayerPrefs state. Each enable wires up
 * the four buttons and plays the first greeting only if the object has never been enabled before,
 * then increments the enable counter. OnDisable unhooks the buttons so that repeated enables do
 * not stack listeners. Clicking the moon, gramophone or flower pot sets a stored flag that
 * switches the TV button to its second monologue in all later sessions.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class PlanetMenuTVActor : MonoBehaviour
{
    public Button tv;
    public Button moon;
    public Button gramophone;
    public Button flowetPot;

    private Animator animator;
    /// <summary>
    /// Persistent count of enables. A stored value of 0 means this is the first run.
    /// </summary>
    private const string COUNT_OF_LOADING_TV_OBJECT = "cound_of_loading_tv_object";
    /// <summary>
    /// These strings are used as animator trigger names. START_GREETINGS_0 is also written as a
    /// PlayerPrefs key.
    /// </summary>
    private const string START_GREETINGS_0 = "Start greatings 0";
    private const string START_GREETINGS_1 = "Start greatings 1";
    private const string SCREEN_MONOLOGUE_0 = "Screen monologue 0";
    private const string SCREEN_MONOLOGUE_1 = "Screen monologue 1";
    private const string MONOLOGUE_MOON = "Monologue moon";
    private const string MONOLOGUE_GRAMOPHONE = "Monologue gramophone";
    private const string MONOLOGUE_FLOWER_POT = "Monologue flower pot";
    private const string BUY_BUTTON_CLICKED = "buy_button_clicked";

    private void OnEnable()
    {
        animator = GetComponent<Animator>();
        tv.onClick.AddListener(OnTvButton);
        moon.onClick.AddListener(OnMoonButton);
        gramophone.onClick.AddListener(OnGramophoneButton);
        flowetPot.onClick.AddListener(OnFlowerPotButton);

        if (IsStartGreetings0())
        {
            PlayerPrefs.SetInt(START_GREETINGS_0, 1);
            animator.SetTrigger(START_GREETINGS_0);
        }
        else
        {
            animator.SetTrigger(START_GREETINGS_1);
        }

        // The counter is incremented after the check. So the first enable sees 0 and plays
        // greeting 0, and the second sees 1 and plays greeting 1.
        PlayerPrefs.SetInt(COUNT_OF_LOADING_TV_OBJECT, PlayerPrefs.GetInt(COUNT_OF_LOADING_TV_OBJECT, 0) + 1);
    }

    private bool IsStartGreetings0()
    {
        return PlayerPrefs.GetInt(COUNT_OF_LOADING_TV_OBJECT, 0) == 0;
    }

    private void OnTvButton()
    {
        // The default of 0 means none of the other three buttons has been clicked yet.
        if (PlayerPrefs.GetInt(BUY_BUTTON_CLICKED, 0) == 1)
        {
            animator.SetTrigger(SCREEN_MONOLOGUE_1);
        }
        else
        {
            animator.SetTrigger(SCREEN_MONOLOGUE_0);
        }
    }

    private void OnMoonButton()
    {
        PlayerPrefs.SetInt(BUY_BUTTON_CLICKED, 1);
        animator.SetTrigger(MONOLOGUE_MOON);
    }

    private void OnGramophoneButton()
    {
        PlayerPrefs.SetInt(BUY_BUTTON_CLICKED, 1);
        animator.SetTrigger(MONOLOGUE_GRAMOPHONE);
    }

    private void OnFlowerPotButton()
    {
        PlayerPrefs.SetInt(BUY_BUTTON_CLICKED, 1);
        animator.SetTrigger(MONOLOGUE_FLOWER_POT);
    }

    private void OnDisable()
    {
        tv.onClick.RemoveListener(OnTvButton);
        moon.onClick.RemoveListener(OnMoonButton);
        gramophone.onClick.RemoveListener(OnGramophoneButton);
        flowetPot.onClick.RemoveListener(OnFlowerPotButton);
    }
}
