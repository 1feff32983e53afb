/*
 * An empty Unity component with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class PPAssemblyLocatorJS
    : MonoBehaviour
{
}
