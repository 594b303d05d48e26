// Stand-in for NGUI's UISprite (an image widget). Written from the scripts' calls: they only switch it on and off through enabled.
using UnityEngine;

public class UISprite : MonoBehaviour
{
}
