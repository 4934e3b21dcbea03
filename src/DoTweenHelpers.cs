using DG.Tweening;
using UnityEngine;

public static class DoTweenHelpers
{
	/// <summary>
	/// Tweens the group's alpha from where it is to the given alpha.
	/// </summary>
	public static Tween AlphaTo(CanvasGroup canvas_group, float alpha, float duration) {
		return DOTween.To(() => canvas_group.alpha, value => canvas_group.alpha = value, alpha, duration);
	}
}
