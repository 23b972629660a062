// Stand-in for the MeleeWeaponTrail plug-in: a weapon's swing trail. Nothing is drawn; it keeps
// whether it emits.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit = true;
}
