/*
 * On enable, shows the stored value selected by param in the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneDataGetterText : SceneDataGetter
{
		public Text text;
		public SceneDataTransfer.Param param;

		protected override void OnEnable ()
		{
				base.OnEnable ();
				string value = dataTransfer.GetValue (param);
				text.text = value;
		}
}
