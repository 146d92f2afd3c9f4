using UnityEngine;

public class UnscalableObject : MonoBehaviour
{
	private Vector3 startScale;

	private void Start()
	{
		startScale = ((Component)this).transform.lossyScale;
	}

	private void FixedUpdate()
	{
		bool flag = (((Component)this).transform.lossyScale.x > 0f && startScale.x < 0f) || (((Component)this).transform.lossyScale.x < 0f && startScale.x > 0f);
		bool flag2 = (((Component)this).transform.lossyScale.y > 0f && startScale.y < 0f) || (((Component)this).transform.lossyScale.y < 0f && startScale.y > 0f);
		bool flag3 = (((Component)this).transform.lossyScale.z > 0f && startScale.z < 0f) || (((Component)this).transform.lossyScale.z < 0f && startScale.z > 0f);
		if (flag || flag2 || flag3)
		{
			float num = ((Component)this).transform.localScale.x;
			float num2 = ((Component)this).transform.localScale.y;
			float num3 = ((Component)this).transform.localScale.z;
			((Component)this).transform.localScale = new Vector3(flag ? (0f - num) : num, flag2 ? (0f - num2) : num2, flag3 ? (0f - num3) : num3);
		}
	}
}
