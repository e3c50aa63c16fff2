// Stand-in for 2DxFX's lightning effect: a component whose presence is the effect; nothing is drawn.
using UnityEngine;

public class _2dxFX_Lightning : MonoBehaviour
{
}
