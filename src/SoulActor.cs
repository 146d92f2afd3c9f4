/*
 * Computes a per-item coin reward from a remote config multiplier and the active scene's bonus
 * multiplier. On Awake it writes the reward as "+N" to a text mesh.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoulActor : MonoBehaviour
{
    public TextMesh coins;

    public static int CoinsRewardPerOne()
    {
        FirebaseInit.InitRemoteConfig();
        var rewardMultiplier = (float) Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(MonetizationConfigs.SEED_OF_LIGHT_COINS).DoubleValue;
        // The result is rounded up. Example: a remote value of 1.5 times a scene multiplier of 3
        // gives 4.5, which is shown as +5.
        return Mathf.CeilToInt(rewardMultiplier * Levels.BonusLevelCoinsMultiplier(SceneManager.GetActiveScene().name));
    }

    protected void Awake()
    {
        coins.text = string.Format("+{0}", CoinsRewardPerOne());
    }
}
