/*
 * Empty marker component; BoardSetupController finds board layouts by this type and by GameObject
 * name.
 */
using UnityEngine;

public class BoardSetup : MonoBehaviour
{
}
