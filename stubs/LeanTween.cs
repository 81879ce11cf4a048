// Stand-in for the LeanTween tween library: only move, which really carries the object to the point
// over the given (scaled) time, a step a frame (not the library's code).
using System.Collections;
using UnityEngine;

public static class LeanTween
{
    public static void move(GameObject gameObject, Vector3 to, float time) => Engine.Run(Move(gameObject, to, time));

    static IEnumerator Move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.position;
        for (float t = 0; t < time; t += Engine.FrameTime * Time.timeScale)
        {
            if (gameObject == null) yield break;
            gameObject.transform.position = Vector3.Lerp(from, to, t / time);
            yield return null;
        }
        if (gameObject != null) gameObject.transform.position = to;
    }
}
