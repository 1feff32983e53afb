/*
 * On click, sends the callScript message to targetObject, then restarts each child's "Take 001"
 * clip from time 0 at normal speed.
 */
using UnityEngine;

[System.Serializable]
public class CallParentScript
    : MonoBehaviour
{
public GameObject targetObject;
public string callScript;

public CallParentScript()
{
// Default message name, which an Inspector value overrides.
callScript = "RewindTrigger";
}

public virtual void OnMouseDown()
{
targetObject.SendMessage(callScript);
if(transform.childCount > 0)
{
foreach(Transform child in transform)
{child.gameObject.animation.Stop();
child.gameObject.animation.Rewind();
child.gameObject.animation.Play();
child.gameObject.animation["Take 001"].speed = 1;
child.gameObject.animation["Take 001"].time = 0;
}
}
}
}
