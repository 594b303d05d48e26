// Stand-in for the standard assets' grayscale camera effect (GrayscaleEffect).
// Written from the scripts' calls: it is only switched on and off through enabled; nothing is drawn here.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
