using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text that stands over its target, then turns itself off after lifeTime so that its
/// pool hands it out again.
/// </summary>
public class DamageFollow : MonoBehaviour
{
	public float lifeTime = 1;
	private Transform target;
	private float offset;
	private float timer;

	public void SetValues(Transform t, string txt, float height, Color color)
	{
		Text text = GetComponent<Text>();
		text.text = txt;
		text.color = color;
		target = t;
		offset = height;
		timer = 0;
		transform.position = target.position + new Vector3(0, offset, 0);
	}

	void Update()
	{
		transform.position = target.position + new Vector3(0, offset, 0);
		timer += Time.deltaTime;
		if (timer >= lifeTime)
		{
			gameObject.SetActive(false);
		}
	}
}
