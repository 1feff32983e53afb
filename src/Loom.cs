/*
 * A behaviour with no methods that carries one static flag, qrIsEnabled.
 */
using UnityEngine;

public class Loom : MonoBehaviour
{
	public static bool qrIsEnabled;
}
