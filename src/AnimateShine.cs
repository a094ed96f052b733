/*
 * Spins the object about its local z axis: once enabled, a coroutine chains linear 4.5-second
 * HOTween tweens, each starting after the last completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class AnimateShine : MonoBehaviour {
    void OnEnable() {
        StartCoroutine(coAnimateShine());
    }

    IEnumerator coAnimateShine() {
        float animateSec = 4.5f;
        while (true) {
            if(!gameObject.activeSelf)
                break;
            
            var parms = new TweenParms();
            
            // The true flag makes the 90 degrees relative, so each pass adds a quarter turn.
            parms.Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, 90.0f), EaseType.Linear, true).Beyond360());
            
            yield return StartCoroutine(HOTween.To(transform, animateSec, parms).WaitForCompletion());
        }
    }
}
