/*
 * Holds inspector-assigned references to a login button object and a share button object.
 */
using UnityEngine;

public class FcBkLoginButton : MonoBehaviour
{
    [SerializeField]
    GameObject loginButton;
    [SerializeField]
    GameObject shareBtn;
}
