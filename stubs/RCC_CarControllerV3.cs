// Stand-in for the car physics asset's controller, which can't be had here: the scripts only switch it
// on and off, so it drives nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}
