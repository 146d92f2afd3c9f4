/*
 * Runs the death sequence whenever the component is switched to enabled. Life.Die enables it, and
 * Life.Alive and Life.Respawn disable it. It fires both callbacks and a death animation. If
 * respawn or restart is set, it then fades the camera and either respawns at
 * CheckPointRespawn.lastRespawn or reloads the active scene.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Обрабатывает уничтожения
/// </summary>
public class DiedEvent : MonoBehaviour
{


    public delegate void OnDied();

    public Button.ButtonClickedEvent onDie;

    public OnDied onDied;

    /// <summary>
    /// Перезапустить сцену
    /// </summary>
    public bool restart;

    /// <summary>
    /// Возраждатся
    /// </summary>
    public bool respawn = true;

    /// <summary>
    /// Скрыть камеру
    /// </summary>
    public bool hideCamera = true;
    /// <summary>
    /// Время скрытия камеры
    /// </summary>
    public float cameraHideTime = .15f;

    public AnimateObjects animationDied;

    void Awake()
    {
        // The component starts off, so OnEnable runs as a death event only when Life later enables
        // it.
        enabled = false;
    }

    void OnEnable()
    {
        if (onDied != null)
        {
            onDied.Invoke();
        }
        if (onDie != null)
        {
            onDie.Invoke();
        }
        if (animationDied != null)
        {
            animationDied.Animate();
        }
        // If neither flag is set, only the callbacks and the animation run.
        if (respawn || restart)
        {
            if (hideCamera)
            {
                PostLoading postLoading = PostLoading.Instance;
                // With no PostLoading instance, the fade is skipped and respawn happens at once.
                if (postLoading != null)
                {
                    postLoading.StartAnimation(1, cameraHideTime, true)
                              .AddListener(OnCompleteAnimationCameraHide);

                }
                else
                {
                    OnCompleteAnimationCameraHide();
                }
            }
            else
            {
                Respawn();
            }
        }
    }

    void OnCompleteAnimationCameraHide()
    {
        Respawn();
    }

    void Respawn()
    {
        // Respawn wins when both flags are set. With no last checkpoint recorded, nothing happens.
        if (respawn)
        {
            if (CheckPointRespawn.lastRespawn != null)
            {
                CheckPointRespawn.lastRespawn.Respawn();
            }
        }
        else if (restart)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
