// Stand-in for the 2D rope tool's Rope: a component whose children are the segments, the first one
// the anchor.
using UnityEngine;

public class Rope : MonoBehaviour
{
}
