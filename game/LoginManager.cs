/*
 * Holds no fields or logic; its only member is an empty public constructor.
 */
using UnityEngine;

public class LoginManager : MonoBehaviour {
    
    public LoginManager()
    {
        
    }
}
