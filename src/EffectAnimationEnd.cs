using UnityEngine;

/// <summary>
/// Sits on the effect prefabs (Prefabs/Effects/FX_*): once no animation plays on the effect or its
/// children, it tells the game the effect is over and removes it, so play never waits for ever.
/// </summary>
public class EffectAnimationEnd : MonoBehaviour
{
	void Update()
	{
		if (animation.isPlaying)
		{
			return;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).animation.isPlaying)
			{
				return;
			}
		}
		CGameManager.AnimationEnd();
		Destroy(gameObject);
	}
}
