using UnityEngine;
using UnityEngine.UI;

	/// <summary>
	/// Analytics button.
	/// This button instead of <see cref="UnityEngine.UI.Button"/> is tracks clicks.
	/// </summary>
	public class AnalyticsButton : Button
	{
		public bool analytics = true;

		protected override void Start() {
			base.Start();
			ValidateUtils.Validate(gameObject, onClick);
		}

		public override void OnPointerClick (UnityEngine.EventSystems.PointerEventData eventData)
		{
			if (analytics)
				SuperAnalytics.AnalyticsLogEvent(gameObject, "click", "none", -1, null);
			base.OnPointerClick (eventData);
		}
	}
