/*
 * Turns the current level's computed coin value into a whole number (for example, 12.5 rounds to
 * 12 under Mathf.RoundToInt's banker's rounding) and adds it to the wallet.
 */
using DG.Tweening;
using UnityEngine;

public class LevelCoins : MonoBehaviour
{
    public void Increase()
    {
        var progress = ProgressSaver.Instance.GetProgress();
        var coins = Mathf.RoundToInt(progress.CalculateCoins());
        
        Wallet.AddCoins(coins);
    }
}
