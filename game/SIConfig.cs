/*
 * Creates each shared manager object from its prefab under Resources, in the listed order, unless
 * an object with the same name already exists.
 */
using UnityEngine;

public class SIConfig : MonoBehaviour
{
    private void Awake()
    {
        LoadSIComponent("SIGO");
        LoadSIComponent("SINET");
        LoadSIComponent("SINETCMD");
        LoadSIComponent("SIABM");
        LoadSIComponent("SIUI");
        LoadSIComponent("SIUTIL");
        LoadSIComponent("SILOADING");
        LoadSIComponent("SIDEFINE");
        LoadSIComponent("SIINFO");
        LoadSIComponent("SISOUND");
        LoadSIComponent("SIATLAS");
        LoadSIComponent("SILANGUAGE");
    }

    private void LoadSIComponent(string name)
    {
        if (GameObject.Find("_" + name + "_") == null)
        {
            string path = "Prefab/_SI_/_" + name + "_";
            UnityEngine.Object prefab = Resources.Load(path);

            if (prefab)
            {
                GameObject si = Instantiate(prefab) as GameObject;
                // Dropping the Clone suffix makes the name match the Find check, so a later
                // SIConfig does not create a second copy.
                si.name = si.name.Replace("(Clone)", string.Empty);
            }
        }
    }
}
