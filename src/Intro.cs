/*
 * Adds frame time from the first Update on and raises onAnimationFinished a single time once the
 * total reaches animationTime; later frames do nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// Raises onAnimationFinished once, when animationTime has passed.
/// </summary>
public class Intro : MonoBehaviour
{
    public static Intro instance;

    public float animationTime = 2f;
    public event Action onAnimationFinished;

    private float elapsed;
    private bool finished;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (finished)
            return;
        elapsed += Time.deltaTime;
        if (elapsed >= animationTime)
        {
            // Set before the event is raised, so no later frame can raise it again, even when a
            // handler throws.
            finished = true;
            if (onAnimationFinished != null)
                onAnimationFinished();
        }
    }
}
