/*
 * Sets the local rotation to a random angle around z, between 0 and 360 degrees.
 */
using UnityEngine;

public class RandomElementRotation : MonoBehaviour
{
    public void RotateRandomly()
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
    }
}
