/// <summary>
/// Runs the base OnEnable only when Wallet.Coins is at least minCoins.
/// </summary>
public class BoostDialogTutorialActivator : OnEnableOnceTrigger
{
	public int minCoins = 300;
	protected override void OnEnable()
	{
		if (Wallet.Coins >= minCoins)
		{			
			base.OnEnable();
		}
	}
}
