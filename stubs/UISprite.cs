// A stand-in for the outside UI kit's sprite component: the scripts only declare it.
using UnityEngine;

public class UISprite : MonoBehaviour
{
}
