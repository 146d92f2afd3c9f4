/*
 * Plays the inherited animation on Awake only when the active scene's name is a key in the
 * bonus-level table.
 */
using UnityEngine.SceneManagement;

public class OnLevelIsBonus : AnimateObjects
{
    protected override void Awake()
    {
        base.Awake();

        if (Levels.BONUS_LEVELS.ContainsKey(SceneManager.GetActiveScene().name))
        {
            Animate();
        }
    }
}
