// Stand-in for the iTween add-on: ShakePosition adds a component that shakes the target's local position
// with a decaying random offset each frame, then puts it back and removes itself after the given time.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount, origin;
	float time, elapsed;

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween running = target.GetComponent<iTween>();
		iTween tween = target.AddComponent<iTween>();
		tween.amount = amount;
		tween.time = time;
		tween.origin = running != null ? running.origin : target.transform.localPosition;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			transform.localPosition = origin;
			Destroy(this);
			return;
		}
		float decay = 1f - elapsed / time;
		transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x) * decay, Random.Range(-amount.y, amount.y) * decay, Random.Range(-amount.z, amount.z) * decay);
	}
}
