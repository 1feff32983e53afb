// Stand-in for the AR tracking SDK's VirtualButtonBehaviour: a plain component with no tracking.
using UnityEngine;

public class VirtualButtonBehaviour : MonoBehaviour
{
}
