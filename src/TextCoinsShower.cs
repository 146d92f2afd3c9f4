using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextCoinsShower : MonoBehaviour {
    
    void OnEnable()
    {
        Wallet.onChanged += OnChanged;
        // Each enable covers the display from then on; after that Wallet changes refresh it.
        Refresh();
    }

    void OnDisable()
    {
        Wallet.onChanged -= OnChanged;
    }

    void OnChanged(int coins)
    {
        Refresh();
    }

    public void Refresh()
    {
        var animator = GetComponent<TextNumberAnimator>();
        if (animator && animator.enabled)
        {
            // With an enabled animator the number rolls to the new value; otherwise the text is
            // set at once.
            animator.Animate(Wallet.Coins);
        }
        else
        {
            GetComponent<Text>().text = TextUtils.Coins(Wallet.Coins);
        }
    }
}
