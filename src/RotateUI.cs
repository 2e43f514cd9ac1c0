/*
 * Spins the attached image clockwise about its Z axis at a steady rate.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RotateUI : MonoBehaviour
{

    public float rotateAngle;
    private Image rotateImage;

    void Start ()
    {

        rotateImage = GetComponent<Image>();

    }
    
    void Update ()
    {

        // Scaling by deltaTime makes rotateAngle degrees per second; negating it makes positive
        // values turn clockwise.
        rotateImage.transform.Rotate(0, 0, -rotateAngle * Time.deltaTime);

    }

}
