/*
 * A button's On Click entry as a prefab file holds it: the target component and the name of its
 * method. Awake adds the call to the button, so each instance of the prefab calls its own copy of
 * the target (a listener added in code is not copied by Instantiate).
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCall : MonoBehaviour
{
    public Component Target;
    public string Method;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => Target.GetType().GetMethod(Method).Invoke(Target, null));
    }
}
