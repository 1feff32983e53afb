/*
 * An empty Unity component: Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class HTXController
    : MonoBehaviour
{
public virtual void Start () {

}

public virtual void Update () {

}
}
