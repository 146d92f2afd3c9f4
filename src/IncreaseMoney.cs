/*
 * Adds the configured coins to the wallet once each time NOW is set, on the next Update, and
 * formats the localized received-coins message with that amount.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class IncreaseMoney : MonoBehaviour
{
		public int coins;

		public bool NOW { get; set; }

		public static string ReceivedText (int coins)
		{
				return string.Format (LocalizationManager.GetTermTranslation ("UI_DIALOG_RECEIVED_COINS"), coins);
		}

		void Update ()
		{
				if (NOW) {
						NOW = false;
						Wallet.AddCoins (coins);
				}
		}

		public void SetReceivedText (Text text)
		{
				text.text = ReceivedText (coins);
		}
}
