// Stand-in for the MobileBloom image effect: a plain component that is on or off; nothing is drawn.
using UnityEngine;

public class MobileBloom : MonoBehaviour {
}
